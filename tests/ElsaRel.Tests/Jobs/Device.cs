using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace ElsaRel.Tests.Jobs
{
    /// <summary>
    /// Starts the server stand-in and the app as README does, and drives the app with the
    /// device's own typed commands; each command answers with the screen it leaves.
    /// </summary>
    public sealed class Device : IDisposable
    {
        /// <summary>
        /// Found by walking up from the test assembly's folder to the folder that holds
        /// ElsaRel.sln.
        /// </summary>
        private static readonly string Root = FindRoot();
        private readonly Process _server;
        private readonly string _dataDir = Directory.CreateTempSubdirectory("elsarel-device").FullName;
        private readonly StringBuilder _output = new StringBuilder();
        private Process _app;
        /// <summary>
        /// Index in _output where the next unread screen starts; only NextScreen moves it.
        /// </summary>
        private int _read;

        public Device()
        {
            _server = Start("stubs/Api", "Api.dll");
            // Polls the server's port up to 100 times, 200 ms apart (about 20 seconds), then
            // launches the app whether or not the port answered.
            for (var i = 0; i < 100 && !Listening(5301); i++)
            {
                Thread.Sleep(200);
            }
            Launch();
        }

        /// <summary>
        /// The last screen NextScreen read: it ends with its newline and leaves out the '&gt;'.
        /// </summary>
        public string Screen { get; private set; }

        /// <summary>Everything the app has printed, the device log included.</summary>
        public string Output
        {
            get { lock (_output) return _output.ToString(); }
        }

        /// <summary>Starts the app again on the same device, as after a restart.</summary>
        public void Restart()
        {
            Quit(_app);
            Launch();
        }

        public string Do(string command)
        {
            _app.StandardInput.WriteLine(command);
            return NextScreen();
        }

        /// <summary>Runs the command, then waits until the screen shows the text.</summary>
        public string Do(string command, string expected)
        {
            Do(command);
            // The first command's screen is dropped. The app's answer to the wait command is
            // returned and must contain the text.
            var screen = Do("wait " + expected);
            Assert.Contains(expected, screen);
            return screen;
        }

        /// <summary>Opens the menu and picks the item.</summary>
        public string Open(string menuText)
        {
            Do("menu");
            return Do("select HomePageMaster_NavigationItems_ListView " + menuText);
        }

        public string DataDir => _dataDir;

        public void SignIn(string userName = "jsmith", string password = "Garage123")
        {
            // Waits only for the login page, not for the result of Sign In; callers wait for the
            // page they expect.
            Do("wait LoginPage");
            Do("type LoginPage_Username_Entry " + userName);
            Do("type LoginPage_Password_Entry " + password);
            Do("tap LoginPage_SignIn_Button");
        }

        public void Dispose()
        {
            Quit(_app);
            _server.Kill(true);
            _server.WaitForExit();
            Directory.Delete(_dataDir, true);
        }

        private void Launch()
        {
            _app = Start("examples/Launcher", "Launcher.dll");
            // Reads the launch screen here, so the next Do returns the screen its own command
            // produced.
            NextScreen();
        }

        private Process Start(string project, string dll)
        {
            // Takes the first matching dll found anywhere under bin, so the project must already
            // be built; if none is found, First throws.
            var path = Directory.GetFiles(Path.Combine(Root, project, "bin"), dll, SearchOption.AllDirectories).First();
            var info = new ProcessStartInfo("dotnet", path)
            {
                WorkingDirectory = Path.GetDirectoryName(path),
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            info.Environment["DEVICE_DATA_DIR"] = _dataDir;
            var process = Process.Start(info);
            // Output lines arrive on another thread, hence the lock shared with NextScreen and
            // Output.
            process.OutputDataReceived += (s, e) =>
            {
                lock (_output) _output.AppendLine(e.Data);
            };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        private string NextScreen()
        {
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (DateTime.UtcNow < deadline)
            {
                lock (_output)
                {
                    var text = _output.ToString();
                    // Searches for a newline followed by '>', from one before _read, or from 0 for
                    // the first screen. E.g. with _read 0 and text label\n>, end is 5, Screen is
                    // label\n and _read becomes 7.
                    var end = text.IndexOf("\n>", _read - 1 < 0 ? 0 : _read - 1, StringComparison.Ordinal);
                    if (end >= 0)
                    {
                        Screen = text.Substring(_read, end + 1 - _read);
                        _read = end + 2;
                        return Screen;
                    }
                }
                Thread.Sleep(20);
            }
            throw new TimeoutException("The app printed no screen:\n" + Output.Substring(_read));
        }

        private static void Quit(Process process)
        {
            if (process == null || process.HasExited)
            {
                return;
            }
            // Closing standard input ends the app's command stream. If the app has not exited
            // after 10 seconds, its process tree is killed.
            process.StandardInput.Close();
            if (!process.WaitForExit(10000))
            {
                process.Kill(true);
            }
        }

        private static bool Listening(int port)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        private static string FindRoot()
        {
            var dir = AppContext.BaseDirectory;
            // If no ancestor holds ElsaRel.sln, dir becomes null and Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "ElsaRel.sln")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }
    }
}
