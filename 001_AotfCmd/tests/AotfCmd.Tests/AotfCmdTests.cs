/*
 * Runs the built AotfCmd.dll through dotnet as a child process, reads all of its standard output
 * and checks the exit code and the exact text. Run uses the test output folder, and RunIn uses a
 * folder holding only some of those files. The expected outputs follow the controller's echo: each
 * command comes back with its carriage return, then a line feed and the prompt "* ". Exit codes 1
 * to 5 and 7 separate usage and syntax errors, bad device instance, timeout and file arguments, a
 * controller that fails to open, and an unexpected exception. A last test sends SIGHUP and checks
 * how the process ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace AotfCmd.Tests
{
    /// <summary>
    /// Runs the built AotfCmd as its users do, a process with arguments, on the native stand-ins
    /// beside it; the stand-in controller echoes each command and answers its carriage return with
    /// a line feed and the prompt "* ".
    /// </summary>
    public class AotfCmdTests
    {
        /// <summary>
        /// kill is resolved from libc, so these tests assume a Unix-like host where signals can be
        /// sent to the child.
        /// </summary>
        [DllImport("libc", SetLastError = true)]
        static extern int kill(int pid, int signal);

        /// <summary>
        /// SIGHUP is signal 1 on Linux.
        /// </summary>
        const int SIGHUP = 1;

        /// <summary>
        /// Only standard output is redirected, so Output never holds standard error. ArgumentList
        /// passes each entry as one argument, so "dds f 0 100" reaches AotfCmd whole.
        /// </summary>
        static Process Start(string Folder, params string[] Args)
        {
            ProcessStartInfo Info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            Info.ArgumentList.Add(Path.Combine(Folder, "AotfCmd.dll"));
            foreach (string Arg in Args)
                Info.ArgumentList.Add(Arg);
            return Process.Start(Info);
        }

        static (int ExitCode, string Output) Run(params string[] Args)
        {
            return RunIn(AppContext.BaseDirectory, Args);
        }

        static (int ExitCode, string Output) RunIn(string Folder, params string[] Args)
        {
            using Process P = Start(Folder, Args);
            // Reading to the end before waiting keeps the child from blocking on a full pipe;
            // ReadToEnd returns once the child closes its output.
            string Output = P.StandardOutput.ReadToEnd();
            // A hung child fails the test after 30 seconds instead of stalling the run.
            Assert.True(P.WaitForExit(30000));
            return (P.ExitCode, Output);
        }

        [Fact]
        public void NoArgumentsPrintsTheUsage()
        {
            var (ExitCode, Output) = Run();

            Assert.Equal(1, ExitCode);
            Assert.StartsWith("Usage: AotfCmd", Output);
        }

        [Fact]
        public void EachCommandReachesTheControllerWithItsCarriageReturn()
        {
            // "-t 0" gives the commands that follow a zero timeout, so the run stays quick.
            var (ExitCode, Output) = Run("-t", "0", "dds f 0 100", "dds a 0 1000");

            Assert.Equal(0, ExitCode);
            Assert.Equal("dds f 0 100\r\n* dds a 0 1000\r\n* ", Output);
        }

        [Fact]
        public void ATimeoutActsOnlyOnTheCommandsAfterIt()
        {
            Stopwatch Clock = Stopwatch.StartNew();
            // A timeout with no command after it must not delay the exit; the 4000 ms bound allows
            // for process start-up.
            var (ExitCode, Output) = Run("-t", "0", "A", "B", "-t", "5000");
            TimeSpan Trailing = Clock.Elapsed;

            Assert.Equal(0, ExitCode);
            Assert.Equal("A\r\n* B\r\n* ", Output);
            Assert.True(Trailing < TimeSpan.FromMilliseconds(4000), Trailing.ToString());

            Clock.Restart();
            (ExitCode, Output) = Run("-t", "0", "A", "-t", "700", "B");

            Assert.Equal(0, ExitCode);
            Assert.Equal("A\r\n* B\r\n* ", Output);
            // "-t 700" sits before B and so applies to it, which makes the whole run last at least
            // 700 ms.
            Assert.True(Clock.Elapsed >= TimeSpan.FromMilliseconds(700), Clock.Elapsed.ToString());
        }

        [Fact]
        public void DeviceInstanceChoosesTheController()
        {
            // Both "-d 0" and the joined form "-d3" are accepted. A goes to instance 0, opening
            // instance 3 fails with exit code 5, and B and C are never sent.
            var (ExitCode, Output) = Run("-t", "0", "-d", "0", "A", "-d3", "B", "C");

            Assert.Equal(5, ExitCode);
            Assert.Equal("A\r\n* Failed to open AotfController Instance 3\n", Output);
        }

        [Fact]
        public void FileSendsEachLineAsItsOwnCommand()
        {
            // GetTempFileName creates the file; the finally block deletes it, and the same path
            // then serves as the missing file.
            string File = Path.GetTempFileName();
            System.IO.File.WriteAllText(File, "dds f 0 100\ndds a 0 1000\n");
            try
            {
                var (ExitCode, Output) = Run("-t", "0", "-f", File);

                Assert.Equal(0, ExitCode);
                Assert.Equal("dds f 0 100\r\n* dds a 0 1000\r\n* ", Output);
            }
            finally
            {
                System.IO.File.Delete(File);
            }

            // The file is gone by now, so this gives exit code 4.
            var (MissingExitCode, MissingOutput) = Run("-f", File);

            Assert.Equal(4, MissingExitCode);
            Assert.Contains("Invalid File Name argument", MissingOutput);
        }

        [Fact]
        public void AFailureWithoutTheDriverIsNoSuccessAndNoBadFileName()
        {
            // AotfCmd with the Windows stand-ins but no AotfLibrary driver beside it.
            string Folder = Directory.CreateTempSubdirectory().FullName;
            // The driver library is left out, so the run fails with DllNotFoundException and exit
            // code 7. The file it reads exists, so this failure must not be reported as a bad file
            // name (exit code 4).
            foreach (string Name in new[] { "AotfCmd.dll", "AotfCmd.runtimeconfig.json", "Kernel32.so", "user32.dll.so" })
                File.Copy(Path.Combine(AppContext.BaseDirectory, Name), Path.Combine(Folder, Name));
            string Commands = Path.Combine(Folder, "commands.txt");
            File.WriteAllText(Commands, "A\n");
            try
            {
                var (ExitCode, Output) = RunIn(Folder, "A");

                Assert.Equal(7, ExitCode);
                Assert.StartsWith("Exception 'System.DllNotFoundException", Output);

                (ExitCode, Output) = RunIn(Folder, "-f", Commands);

                Assert.Equal(7, ExitCode);
                Assert.StartsWith("Exception 'System.DllNotFoundException", Output);
            }
            finally
            {
                Directory.Delete(Folder, true);
            }
        }

        /// <summary>
        /// Each row holds the exit code, the exact output and the arguments. A negative device
        /// instance is rejected, and a trailing "-t" with no value is a syntax error.
        /// </summary>
        [Theory]
        [InlineData(2, "Invalid DeviceInstance argument: \"x\"\n", "-d", "x", "A")]
        [InlineData(2, "Invalid DeviceInstance argument: \"-1\"\n", "-d", "-1", "A")]
        [InlineData(3, "Invalid Timeout argument: \"x\"\n", "-t", "x", "A")]
        [InlineData(1, "Invalid command line argument \"-x\"\n", "-x", "A")]
        [InlineData(1, "Invalid Syntax -t\n", "-t")]
        public void BadArgumentsStopBeforeAnyCommand(int Expected, string Message, params string[] Args)
        {
            var (ExitCode, Output) = Run(Args);

            Assert.Equal(Expected, ExitCode);
            Assert.Equal(Message, Output);
        }

        [Fact]
        public void TheTerminalGoingAwayEndsTheProcessThroughItsHandler()
        {
            using Process P = Start(AppContext.BaseDirectory, "-t", "30000", "A");
            StringBuilder Output = new StringBuilder();
            // The prompt shows that A has been sent and that the process is inside its 30 second
            // wait when the signal arrives.
            while (!Output.ToString().EndsWith("* "))
            {
                int c = P.StandardOutput.Read();
                // -1 means the child closed its output before the prompt appeared.
                Assert.NotEqual(-1, c);
                Output.Append((char)c);
            }

            // kill returns 0 when the signal was delivered.
            Assert.Equal(0, kill(P.Id, SIGHUP));

            Assert.True(P.WaitForExit(5000));
            // The Handler kills its own process (SIGKILL, 128 + 9); SIGHUP's default would give 129.
            Assert.Equal(137, P.ExitCode);
        }
    }
}
