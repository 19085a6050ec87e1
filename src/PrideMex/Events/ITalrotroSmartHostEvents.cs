using System;

namespace PrideMex.Events
{
    /// <summary>
    ///  Host side events for Advanced instrumentation. Instance methods
    /// </summary>
    public interface ITalrotroSmartHostEvents
    {
        /// <summary>
        /// Method name: EventWriteHostingControllerBeginCreateApplication
        /// </summary>
        bool EventWriteHostingControllerBeginCreateApplication(Guid correlationId,uint acid);
        /// <summary>
        /// Method name: EventWriteCustomStudyBeginConstruct
        /// </summary>
        bool EventWriteCustomStudyBeginConstruct(Guid correlationId,uint acid);
        /// <summary>
        /// Method name: EventWriteCustomStudyBeginFirstCalculate
        /// </summary>
        bool EventWriteCustomStudyBeginFirstCalculate(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteCustomStudyBeginSendXmlMessage
        /// </summary>
        bool EventWriteCustomStudyBeginSendXmlMessage(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteCustomStudyBeginCalculate
        /// </summary>
        bool EventWriteCustomStudyBeginCalculate(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteHostingControllerEndCreateApplication
        /// </summary>
        bool EventWriteHostingControllerEndCreateApplication(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteCustomStudyEndConstruct
        /// </summary>
        bool EventWriteCustomStudyEndConstruct(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteCustomStudyEndFirstCalculate
        /// </summary>
        bool EventWriteCustomStudyEndFirstCalculate(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteCustomStudyEndCalculate
        /// </summary>
        bool EventWriteCustomStudyEndCalculate(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteCustomStudyEndSendXmlMessage
        /// </summary>
        bool EventWriteCustomStudyEndSendXmlMessage(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteApplicationHostBeginGetSCTalkback
        /// </summary>
        bool EventWriteApplicationHostBeginGetSCTalkback(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteApplicationHostEndGetSCTalkback
        /// </summary>
        bool EventWriteApplicationHostEndGetSCTalkback(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteSCTalkBackWrapperBeginSCWindowlessAppStartupInfo
        /// </summary>
        bool EventWriteSCTalkBackWrapperBeginSCWindowlessAppStartupInfo(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteSCTalkBackWrapperEndSCWindowlessAppStartupInfo
        /// </summary>
        bool EventWriteSCTalkBackWrapperEndSCWindowlessAppStartupInfo(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteSCTalkBackWrapperBeginSCAppStartupInfo
        /// </summary>
        bool EventWriteSCTalkBackWrapperBeginSCAppStartupInfo(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteSCTalkBackWrapperEndSCAppStartupInfo
        /// </summary>
        bool EventWriteSCTalkBackWrapperEndSCAppStartupInfo(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteSCTalkBackWrapperBeginSCWindowlessAppExceptionMessage
        /// </summary>
        bool EventWriteSCTalkBackWrapperBeginSCWindowlessAppExceptionMessage(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteSCTalkBackWrapperEndSCWindowlessAppExceptionMessage
        /// </summary>
        bool EventWriteSCTalkBackWrapperEndSCWindowlessAppExceptionMessage(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteApplicationControllerBeginGetHostingDomain
        /// </summary>
        bool EventWriteApplicationControllerBeginGetHostingDomain(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteApplicationControllerEndGetHostingDomain
        /// </summary>
        bool EventWriteApplicationControllerEndGetHostingDomain(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteApplicationControllerFoundSharedDomain
        /// </summary>
        bool EventWriteApplicationControllerFoundSharedDomain(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteWintrvHelperSvcWrapperBeginGetHttpProxyPort
        /// </summary>
        bool EventWriteWintrvHelperSvcWrapperBeginGetHttpProxyPort(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteWintrvHelperSvcWrapperEndGetHttpProxyPort
        /// </summary>
        bool EventWriteWintrvHelperSvcWrapperEndGetHttpProxyPort(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteApplicationControllerBeginCreateApplicationHost
        /// </summary>
        bool EventWriteApplicationControllerBeginCreateApplicationHost(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteApplicationControllerEndCreateApplicationHost
        /// </summary>
        bool EventWriteApplicationControllerEndCreateApplicationHost(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteApplicationRepositoryBeginGetApplicationDescription
        /// </summary>
        bool EventWriteApplicationRepositoryBeginGetApplicationDescription(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteApplicationRepositoryEndGetApplicationDescription
        /// </summary>
        bool EventWriteApplicationRepositoryEndGetApplicationDescription(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteApplicationHostBeginCreateApplicationDelegate
        /// </summary>
        bool EventWriteApplicationHostBeginCreateApplicationDelegate(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteApplicationHostEndCreateApplicationDelegate
        /// </summary>
        bool EventWriteApplicationHostEndCreateApplicationDelegate(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteApplicationHostBeginDoWork
        /// </summary>
        bool EventWriteApplicationHostBeginDoWork(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteApplicationHostEndDoWork
        /// </summary>
        bool EventWriteApplicationHostEndDoWork(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteAppDomainBeginCreateDomain
        /// </summary>
        bool EventWriteAppDomainBeginCreateDomain(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteAppDomainEndCreateDomain
        /// </summary>
        bool EventWriteAppDomainEndCreateDomain(Guid correlationId, uint acid);
        /// <summary>
        /// Method name: EventWriteStoringResolverBeginResolve
        /// </summary>
        bool EventWriteStoringResolverBeginResolve(Guid correlationId, uint acid, string fileName);
        /// <summary>
        /// Method name: EventWriteStoringResolverEndResolve
        /// </summary>
        bool EventWriteStoringResolverEndResolve(Guid correlationId, uint acid, string fileName);
        /// <summary>
        /// Method name: EventWriteAssemblyResolverBeginResolve
        /// </summary>
        bool EventWriteAssemblyResolverBeginResolve(Guid correlationId, uint acid, string fileName);
        /// <summary>
        /// Method name: EventWriteAssemblyResolverEndResolve
        /// </summary>
        bool EventWriteAssemblyResolverEndResolve(Guid correlationId, uint acid, string fileName);
        /// <summary>
        /// Method name: EventWriteStreamingResolverBeginResolve
        /// </summary>
        bool EventWriteStreamingResolverBeginResolve(Guid correlationId, uint acid, string fileName);
        /// <summary>
        /// Method name: EventWriteStreamingResolverEndResolve
        /// </summary>
        bool EventWriteStreamingResolverEndResolve(Guid correlationId, uint acid, string fileName);
        /// <summary>
        /// Method name: EventWriteAssemblyBeginLoadFile
        /// </summary>
        bool EventWriteAssemblyBeginLoadFile(Guid correlationId, uint acid, string fileName);
        /// <summary>
        /// Method name: EventWriteAssemblyEndLoadFile
        /// </summary>
        bool EventWriteAssemblyEndLoadFile(Guid correlationId, uint acid, string fileName);
        /// <summary>
        /// Method name: EventWriteAssemblyBeginLoadFrom
        /// </summary>
        bool EventWriteAssemblyBeginLoadFrom(Guid correlationId, uint acid, string fileName);
        /// <summary>
        /// Method name: EventWriteAssemblyEndLoadFrom
        /// </summary>
        bool EventWriteAssemblyEndLoadFrom(Guid correlationId, uint acid, string fileName);
        /// <summary>
        /// Method name: EventWriteMainClassBeginInvokeEntryFunction
        /// </summary>
        bool EventWriteMainClassBeginInvokeEntryFunction(Guid correlationId, uint acid, string functionName);
        /// <summary>
        /// Method name: EventWriteMainClassBeginInvokeConstructor
        /// </summary>
        bool EventWriteMainClassBeginInvokeConstructor(Guid correlationId,  uint acid, string functionName);
        /// <summary>
        /// Method name: EventWriteMainClassEndInvokeEntryFunction
        /// </summary>
        bool EventWriteMainClassEndInvokeEntryFunction(Guid correlationId, uint acid, string functionName);
        /// <summary>
        /// Method name: EventWriteMainClassEndInvokeConstructor
        /// </summary>
        bool EventWriteMainClassEndInvokeConstructor(Guid correlationId, uint acid, string functionName);
    }
}
