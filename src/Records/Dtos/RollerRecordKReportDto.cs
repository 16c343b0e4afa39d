/*
 * Holds every figure of one report segment as a flat set of doubles, so unset figures read 0. The
 * properties are declared in alphabetical order, which splits each direction's figures into
 * separate blocks. Send and Back share one layout. Each has an Anti, a Finish and a Slide block,
 * and each block holds Avg, Max and Min counts with Theory twins, then speed and Tmp triples.
 */
using System;

namespace Zalvotia.Ics.Roller.Records.Dtos;

/// <summary>
/// One segment of a K report. The work order report fills the Send (forward) and Back (backward) figures,
/// the road layer report the Up and Down ones.
/// </summary>
public class RollerRecordKReportDto
{
    public int No { get; set; }

    public double K { get; set; }

    /// <summary>
    /// Each row carries its own road, so rows of different roads can sit in one list.
    /// </summary>
    public Guid RoadId { get; set; }

    public string RoadName { get; set; }

    /// <summary>
    /// The Back Anti counts. Each of Avg, Max and Min is followed by its Theory value. Being
    /// doubles, an average such as 2.5 keeps its fraction.
    /// </summary>
    public double BackAntiCountAvg { get; set; }

    public double BackAntiCountAvgTheory { get; set; }

    public double BackAntiCountMax { get; set; }

    public double BackAntiCountMaxTheory { get; set; }

    public double BackAntiCountMin { get; set; }

    public double BackAntiCountMinTheory { get; set; }

    /// <summary>
    /// Speed and Tmp figures have no Theory twins of their own. Back has only the one set of
    /// baselines further down.
    /// </summary>
    public double BackAntiSpeedAvg { get; set; }

    public double BackAntiSpeedMax { get; set; }

    public double BackAntiSpeedMin { get; set; }

    public double BackAntiTmpAvg { get; set; }

    public double BackAntiTmpMax { get; set; }

    public double BackAntiTmpMin { get; set; }

    /// <summary>
    /// The Back Finish block has the same twelve-figure layout as Back Anti.
    /// </summary>
    public double BackFinishCountAvg { get; set; }

    public double BackFinishCountAvgTheory { get; set; }

    public double BackFinishCountMax { get; set; }

    public double BackFinishCountMaxTheory { get; set; }

    public double BackFinishCountMin { get; set; }

    public double BackFinishCountMinTheory { get; set; }

    public double BackFinishSpeedAvg { get; set; }

    public double BackFinishSpeedMax { get; set; }

    public double BackFinishSpeedMin { get; set; }

    public double BackFinishTmpAvg { get; set; }

    public double BackFinishTmpMax { get; set; }

    public double BackFinishTmpMin { get; set; }

    /// <summary>
    /// The Back Slide block has the same layout. With Anti and Finish, it makes 36 Back mode
    /// figures.
    /// </summary>
    public double BackSlideCountAvg { get; set; }

    public double BackSlideCountAvgTheory { get; set; }

    public double BackSlideCountMax { get; set; }

    public double BackSlideCountMaxTheory { get; set; }

    public double BackSlideCountMin { get; set; }

    public double BackSlideCountMinTheory { get; set; }

    public double BackSlideSpeedAvg { get; set; }

    public double BackSlideSpeedMax { get; set; }

    public double BackSlideSpeedMin { get; set; }

    public double BackSlideTmpAvg { get; set; }

    public double BackSlideTmpMax { get; set; }

    public double BackSlideTmpMin { get; set; }

    /// <summary>
    /// Back has one Avg, Max and Min baseline each for speed and Tmp, not split by mode. Back has
    /// no speed or Tmp Theory values, unlike Send.
    /// </summary>
    public double BackSpeedAvgBaseline { get; set; }

    public double BackSpeedMaxBaseline { get; set; }

    public double BackSpeedMinBaseline { get; set; }

    public double BackTmpAvgBaseline { get; set; }

    public double BackTmpMaxBaseline { get; set; }

    public double BackTmpMinBaseline { get; set; }

    /// <summary>
    /// The Down figures for CY, FY and ZY have a Count, Speed and Temperature each. These use
    /// Temperature where Send and Back use Tmp.
    /// </summary>
    public double DownCYCount { get; set; }

    public double DownCYSpeed { get; set; }

    public double DownCYTemperature { get; set; }

    public double DownFYCount { get; set; }

    public double DownFYSpeed { get; set; }

    public double DownFYTemperature { get; set; }

    /// <summary>
    /// T has only speed and temperature, with no count, both here and under Up.
    /// </summary>
    public double DownTSpeed { get; set; }

    public double DownTTemperature { get; set; }

    public double DownZYCount { get; set; }

    public double DownZYSpeed { get; set; }

    public double DownZYTemperature { get; set; }

    /// <summary>
    /// The Send Anti block is laid out like Back Anti: counts with Theory twins, then speed and Tmp
    /// triples.
    /// </summary>
    public double SendAntiCountAvg { get; set; }

    public double SendAntiCountAvgTheory { get; set; }

    public double SendAntiCountMax { get; set; }

    public double SendAntiCountMaxTheory { get; set; }

    public double SendAntiCountMin { get; set; }

    public double SendAntiCountMinTheory { get; set; }

    public double SendAntiSpeedAvg { get; set; }

    public double SendAntiSpeedMax { get; set; }

    public double SendAntiSpeedMin { get; set; }

    public double SendAntiTmpAvg { get; set; }

    public double SendAntiTmpMax { get; set; }

    public double SendAntiTmpMin { get; set; }

    /// <summary>
    /// The Send Finish block has the same twelve-figure layout.
    /// </summary>
    public double SendFinishCountAvg { get; set; }

    public double SendFinishCountAvgTheory { get; set; }

    public double SendFinishCountMax { get; set; }

    public double SendFinishCountMaxTheory { get; set; }

    public double SendFinishCountMin { get; set; }

    public double SendFinishCountMinTheory { get; set; }

    public double SendFinishSpeedAvg { get; set; }

    public double SendFinishSpeedMax { get; set; }

    public double SendFinishSpeedMin { get; set; }

    public double SendFinishTmpAvg { get; set; }

    public double SendFinishTmpMax { get; set; }

    public double SendFinishTmpMin { get; set; }

    /// <summary>
    /// The Send Slide block has the same layout, which closes the 36 Send mode figures.
    /// </summary>
    public double SendSlideCountAvg { get; set; }

    public double SendSlideCountAvgTheory { get; set; }

    public double SendSlideCountMax { get; set; }

    public double SendSlideCountMaxTheory { get; set; }

    public double SendSlideCountMin { get; set; }

    public double SendSlideCountMinTheory { get; set; }

    public double SendSlideSpeedAvg { get; set; }

    public double SendSlideSpeedMax { get; set; }

    public double SendSlideSpeedMin { get; set; }

    public double SendSlideTmpAvg { get; set; }

    public double SendSlideTmpMax { get; set; }

    public double SendSlideTmpMin { get; set; }

    /// <summary>
    /// Send keeps both a Baseline and a Theory value for each speed and Tmp Avg, Max and Min. That
    /// makes 12 figures, where Back has 6 baselines.
    /// </summary>
    public double SendSpeedAvgBaseline { get; set; }

    public double SendSpeedAvgTheory { get; set; }

    public double SendSpeedMaxBaseline { get; set; }

    public double SendSpeedMaxTheory { get; set; }

    public double SendSpeedMinBaseline { get; set; }

    public double SendSpeedMinTheory { get; set; }

    public double SendTmpAvgBaseline { get; set; }

    public double SendTmpAvgTheory { get; set; }

    public double SendTmpMaxBaseline { get; set; }

    public double SendTmpMaxTheory { get; set; }

    public double SendTmpMinBaseline { get; set; }

    public double SendTmpMinTheory { get; set; }

    /// <summary>
    /// The Up figures match the Down ones field for field, 11 in all.
    /// </summary>
    public double UpCYCount { get; set; }

    public double UpCYSpeed { get; set; }

    public double UpCYTemperature { get; set; }

    public double UpFYCount { get; set; }

    public double UpFYSpeed { get; set; }

    public double UpFYTemperature { get; set; }

    public double UpTSpeed { get; set; }

    public double UpTTemperature { get; set; }

    public double UpZYCount { get; set; }

    public double UpZYSpeed { get; set; }

    public double UpZYTemperature { get; set; }
}
