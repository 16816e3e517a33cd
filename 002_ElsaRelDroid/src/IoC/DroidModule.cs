/*
 * Autofac module that registers the Android implementations of the app's services against every
 * interface each one implements.
 */
using Autofac;
using ElsaRel.Droid.Services;

namespace ElsaRel.Droid.IoC
{
    public class DroidModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            builder.RegisterType<AppInfo>().AsImplementedInterfaces();            
            builder.RegisterType<Browser>().AsImplementedInterfaces();
            builder.RegisterType<Localize>().AsImplementedInterfaces();
            // Reporting is the only registration shared as one instance per container, and the
            // others are created anew on each resolve.
            builder.RegisterType<Reporting>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<BarcodeService>().AsImplementedInterfaces();
        }
    }
}
