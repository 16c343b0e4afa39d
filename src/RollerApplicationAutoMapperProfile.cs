/*
 * Defines the AutoMapper maps between the roller entities and their DTOs and event objects.
 * Entity-to-DTO maps copy members by name, and members marked Ignore are left at their default by
 * the mapper. Create/update DTO maps into entities use destination-side validation. Road geometry
 * is kept on the entity as JSON text and turned into numeric arrays by the injected serializer, in
 * both directions.
 */
using System.Collections.Generic;
using AutoMapper;
using Zalvotia.Ics.Roller.Alarms;
using Zalvotia.Ics.Roller.Alarms.Dtos;
using Zalvotia.Ics.Roller.Alarms.Etos;
using Zalvotia.Ics.Roller.Bases;
using Zalvotia.Ics.Roller.Bases.Dtos;
using Zalvotia.Ics.Roller.Records.Dtos;
using Zalvotia.Ics.Roller.WorkOrders;
using Zalvotia.Ics.Roller.WorkOrders.Dtos;
using Volo.Abp.Json;
using Zalvotia.Ics.Roller.Records;

namespace Zalvotia.Ics.Roller;

/// <summary>
/// It takes a constructor argument, so AutoMapper cannot create it by itself; the application
/// module builds it with a resolved serializer.
/// </summary>
public class RollerApplicationAutoMapperProfile : Profile
{
    /// <summary>
    /// All maps are registered here once, when the mapper configuration is built; the serializer is
    /// captured by the lambdas and used on every later map call.
    /// </summary>
    public RollerApplicationAutoMapperProfile(IJsonSerializer jsonSerializer)
    {
        /* You can configure your AutoMapper mapping configuration here.
         * Alternatively, you can split your mapping configurations
         * into multiple profile classes for a better organization. */

        CreateMap<RollerWorkOrderRecord, RollerWorkOrderRecordDto>()
            .ForMember(x => x.WorkOrderId, options => { options.Ignore(); });
        
        CreateMap<RollerRoad, RollerRoadDto>();
        
        // MemberList.Destination makes configuration validation require that each entity member
        // has a source or an Ignore, while extra DTO members are allowed.
        CreateMap<CreateUpdateRollerRoadDto, RollerRoad>(MemberList.Destination);
        
        CreateMap<EngineeringVehicleModel, EngineeringVehicleModelDto>();

        CreateMap<CreateUpdateEngineeringVehicleModelDto, EngineeringVehicleModel>(MemberList.Destination);

        CreateMap<EngineeringVehicle, EngineeringVehicleDto>()
            .ForMember(x => x.ModelName, options => { options.Ignore(); });

        // The same vehicle entity also fills the work-order view; the live fields below are
        // ignored, so the mapper leaves them at their defaults.
        CreateMap<EngineeringVehicle, RollerWorkOrderVehicleInfoDto>()
            .ForMember(x => x.ModelName, options => { options.Ignore(); })
            .ForMember(x => x.State, options => { options.Ignore(); })
            .ForMember(x => x.Lng, options => { options.Ignore(); })
            .ForMember(x => x.Lat, options => { options.Ignore(); })
            .ForMember(x => x.Direction, options => { options.Ignore(); });

        CreateMap<CreateUpdateEngineeringVehicleDto, EngineeringVehicle>(MemberList.Destination);

        CreateMap<RollerWorkOrder, RollerWorkOrderDto>()
            .ForMember(x=>x.RoadName, options => { options.Ignore(); })
            ;
            
        // Incoming DTO members are matched by name onto the work-order entity, so a renamed DTO
        // member fails validation rather than being silently dropped.
        CreateMap<CreateUpdateRollerWorkOrderDto, RollerWorkOrder>(MemberList.Destination);

        CreateMap<RollerWorkOrderVehicle, RollerWorkOrderVehicleDto>();

        CreateMap<CreateUpdateRollerWorkOrderVehicleDto, RollerWorkOrderVehicle>(MemberList.Destination);

        CreateMap<RollerWorkOrderDevice, RollerWorkOrderDeviceDto>()
            .ForMember(x => x.LastRecord, options => { options.Ignore(); });

        CreateMap<CreateUpdateRollerWorkOrderDeviceDto, RollerWorkOrderDevice>(MemberList.Destination);

        CreateMap<RollerAlarmSetting, RollerAlarmSettingDto>()
            .ForMember(x => x.WorkOrderName, options => { options.Ignore(); });

        // This map produces the payload for the distributed entity events set up in the
        // application module.
        CreateMap<RollerAlarmSetting, RollerAlarmSettingEto>();

        CreateMap<CreateUpdateRollerAlarmSettingDto, RollerAlarmSetting>(MemberList.Destination);

        CreateMap<RollerAlarmRecord, RollerAlarmRecordDto>()
            .ForMember(x => x.ClientName, options => { options.Ignore();})
            ;

        CreateMap<CreateUpdateRollerAlarmRecordDto, RollerAlarmRecord>(MemberList.Destination);

        CreateMap<RollerWorkOrderRecordAnalysis, RollerWorkOrderRecordAnalysisDto>();
        
        CreateMap<RollerWorkOrderK100Report, RollerWorkOrderK100ReportDto>();

        CreateMap<RollerWorkOrderRoad, RollerWorkOrderRoadDto>()
            .ForMember(x => x.Path, ops =>
            {
                // Path is JSON text on the entity; for example "[[1.5,2.5],[3.5,4.5]]" becomes a
                // list of two double arrays of length 2.
                ops.MapFrom((s,d)=>jsonSerializer.Deserialize<List<double[]>>(s.Path));
            })
            .ForMember(x => x.Path2, ops =>
            {
                ops.MapFrom((s,d)=>jsonSerializer.Deserialize<List<double[]>>(s.Path2));
            })
            .ForMember(x => x.Lanes, ops =>
            {
                // Lanes holds one flat JSON array, so it becomes a single double array rather than
                // a list.
                ops.MapFrom((s,d)=>jsonSerializer.Deserialize<double[]>(s.Lanes));
            });

        // This is the reverse of the read map, serializing arrays back to text so that a create
        // followed by a read gives the same numbers.
        CreateMap<CreateRollerWorkOrderRoadDto, RollerWorkOrderRoad>(MemberList.Destination)
            .ForMember(x => x.Path, ops =>
            {
                ops.MapFrom((s,d)=>jsonSerializer.Serialize(s.Path));
            })
            .ForMember(x => x.Path2, ops =>
            {
                ops.MapFrom((s,d)=>jsonSerializer.Serialize(s.Path2));
            })
            .ForMember(x => x.Lanes, ops =>
            {
                ops.MapFrom((s,d)=>jsonSerializer.Serialize(s.Lanes));
            })
            ;
        // Updates use the same serialization as creates, so the stored text format stays the same
        // whichever path wrote it.
        CreateMap<UpdateRollerWorkOrderRoadDto, RollerWorkOrderRoad>(MemberList.Destination)
            .ForMember(x => x.Path, ops =>
            {
                ops.MapFrom((s,d)=>jsonSerializer.Serialize(s.Path));
            })
            .ForMember(x => x.Path2, ops =>
            {
                ops.MapFrom((s,d)=>jsonSerializer.Serialize(s.Path2));
            })
            .ForMember(x => x.Lanes, ops =>
            {
                ops.MapFrom((s,d)=>jsonSerializer.Serialize(s.Lanes));
            })
            ;
    }
}
