/*
 * Builds the Autofac container that the rest of the app resolves from, then shows the home page.
 * Services, the three Refit API clients and the AutoMapper mapper are registered as single shared
 * instances. View models in the BaseViewModel namespace are created anew on each resolve, except
 * HomePageViewModel, which is shared. The container must be built before HomePage is constructed,
 * because pages resolve their view models from App.Container in their constructors.
 */
using System;
using System.Linq;
using System.Reflection;
using Autofac;
using AutoMapper;
using ElsaRel.Services;
using ElsaRel.ViewModels;
using ElsaRel.Views;
using Refit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace ElsaRel
{
    public partial class App : Application
    {
        public static IContainer Container { get; private set; }

        /// <summary>
        /// While true, the Android back key is ignored (sign-in, terms and forced password pages).
        /// </summary>
        public static bool BlockBack { get; set; }

        public static int DeviceScreenHeight { get; set; }

        public App(ContainerBuilder builder)
        {
            InitializeComponent();

            builder.RegisterType<Navigator>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<Processing>().As<IProcessing>().SingleInstance();
            builder.RegisterType<Alerting>().As<IAlerting>().SingleInstance();
            // PreserveExistingDefaults lets an IReporting already registered on the builder passed
            // in stay the one resolved; this registration is used only when none came before it.
            builder.RegisterType<Reporting>().As<IReporting>().SingleInstance().PreserveExistingDefaults();
            builder.RegisterType<UserService>().As<IUserService>().SingleInstance();
            builder.RegisterType<YardService>().As<IYardService>().SingleInstance();
            builder.RegisterType<VehicleService>().As<IVehicleService>().SingleInstance();
            builder.RegisterType<AlertHistoryService>().As<IAlertHistoryService>().SingleInstance();

            builder.RegisterInstance(ApiClientHandler.For<IGarageApi>("GarageApi"));
            builder.RegisterInstance(ApiClientHandler.For<IRosieApi>("RosieApi"));
            builder.RegisterInstance(ApiClientHandler.For<ICarBuyApi>("CarBuyApi"));
            builder.RegisterInstance(new MapperConfiguration(c => c.AddProfile<MappingProfile>()).CreateMapper());

            builder.RegisterType<HomePageViewModel>().SingleInstance();
            // HomePageViewModel is excluded so the scan does not register it again per resolve,
            // which would replace the single-instance registration above as the default.
            builder.RegisterAssemblyTypes(typeof(App).GetTypeInfo().Assembly)
                   .Where(t => t.Namespace == typeof(BaseViewModel).Namespace && t.Name.EndsWith("ViewModel") && t != typeof(HomePageViewModel));

            Container = builder.Build();
            // The locale is set right after the build and before HomePage is created.
            Container.Resolve<ILocalize>().SetLocale();

            MainPage = new HomePage();
        }
    }
}
