// Stand-in for the host API: system configuration (the host program can't be had here).
namespace torneTec.HostCoreServer.SystemConfiguration
{
    public enum ConfigurationStatus
    {
        DeactivatedInModel,
        ActivatedInModelAndProcessorSet
    }
}
