/*
 * A Unity container extension that maps IUsageTrackingSettings to UsageTrackingSettings when it is
 * added to a container.
 */
using Unity;
using Unity.Extension;
using Symenex.IQ.Build.UsageTracking;

namespace Symenex.IQ.Build
{
    public class IQBuildRegistration : UnityContainerExtension
    {
        protected override void Initialize()
        {
            Container.RegisterType<IUsageTrackingSettings, UsageTrackingSettings>();
        }
    }
}
