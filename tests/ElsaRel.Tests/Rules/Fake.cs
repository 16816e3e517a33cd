using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ElsaRel.Tests.Rules
{
    /// <summary>
    /// A fake of interface T: records every call and answers it from Answers (by member name);
    /// a void or Task member with no answer does nothing, any other member throws.
    /// </summary>
    public class Fake<T> : DispatchProxy where T : class
    {
        public List<(string Name, object[] Args)> Calls { get; } = new List<(string, object[])>();

        public Dictionary<string, Func<object[], object>> Answers { get; } = new Dictionary<string, Func<object[], object>>();

        public T Object => (T)(object)this;

        public static Fake<T> Create() => (Fake<T>)(object)Create<T, Fake<T>>();

        public Fake<T> On(string name, Func<object[], object> answer)
        {
            Answers[name] = answer;
            return this;
        }

        public int Count(string name) => Calls.Count(c => c.Name == name);

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Calls.Add((method.Name, args));
            if (Answers.TryGetValue(method.Name, out var answer))
                return answer(args);
            if (method.ReturnType == typeof(void))
                return null;
            if (method.ReturnType == typeof(Task))
                return Task.CompletedTask;
            throw new NotImplementedException(method.Name);
        }
    }

    internal static class RulesSetup
    {
        /// <summary>
        /// Before any test runs: Preferences go to a fresh folder (not the device's), and Forms
        /// answers the platform name that serializing a User reads.
        /// </summary>
        [ModuleInitializer]
        internal static void Init()
        {
            Environment.SetEnvironmentVariable("DEVICE_DATA_DIR", Directory.CreateTempSubdirectory("elsarel-rules-").FullName);
            Device.PlatformServices = Fake<IPlatformServices>.Create().On("get_RuntimePlatform", _ => Device.Android).Object;
        }

        internal static Services.Processing Processing() =>
            new Services.Processing(Fake<Services.INavigator>.Create().Object, Fake<Services.IReporting>.Create().Object);
    }
}
