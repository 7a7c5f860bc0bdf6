using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ArchitectureLayer.Application;
using DD.SysDev.Device;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ATV71Protection.Tests
{
    /// <summary>
    /// The example's host on a drive whose settings file holds the lines given
    /// </summary>
    internal sealed class TestHost
    {
        public readonly string DriveFile = Path.GetTempFileName();
        public readonly Kernel Kernel;
        private readonly DeviceBrick drive;

        public TestHost(params string[] driveSettings)
        {
            File.WriteAllLines(DriveFile, driveSettings);
            Kernel = Example.Program.CreateHost(DriveFile, out drive);
        }

        public string Run(params string[] job)
        {
            return Example.Program.RunJob(Kernel, drive, job);
        }

        /// <summary>
        /// Runs the job on the drive as its next start finds it
        /// </summary>
        public string RunAfterRestart(params string[] job)
        {
            return new TestHost(File.ReadAllLines(DriveFile)).Run(job);
        }
    }

    /// <summary>
    /// Plays the user's part from a thread of its own: each step waits for the next window that
    /// opens and runs on that window's thread
    /// </summary>
    internal sealed class User
    {
        private const int WM_KEYDOWN = 0x100;
        private const int WM_CHAR = 0x102;
        private static readonly MethodInfo WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);

        private readonly Task steps;
        private Exception failure;
        private volatile bool jobEnded;

        public User(params Action<Form>[] steps)
        {
            this.steps = Task.Run(() =>
            {
                HashSet<Form> seen = new HashSet<Form>();
                try
                {
                    foreach (Action<Form> step in steps)
                    {
                        Form window = NextWindow(seen);
                        window.Invoke(step, window);
                    }
                }
                catch (Exception e)
                {
                    // Close whatever opens until the job ends, so that the test ends too
                    failure = e is TargetInvocationException ? e.InnerException : e;
                    while (!jobEnded)
                    {
                        foreach (Form window in OpenWindows())
                        {
                            window.BeginInvoke(new MethodInvoker(window.Close));
                        }
                        Thread.Sleep(100);
                    }
                }
            });
        }

        /// <summary>
        /// Called once the job has returned: the steps must all have been taken
        /// </summary>
        public void Done()
        {
            jobEnded = true;
            Assert.True(steps.Wait(TimeSpan.FromSeconds(30)), "the user's steps did not end");
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        public static T Find<T>(Form window, string name) where T : Control
        {
            return (T)window.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Types the keys into the box as the keyboard would: key down, then the character
        /// </summary>
        public static void Type(Form window, string boxName, string keys)
        {
            TextBox box = Find<TextBox>(window, boxName);
            foreach (char key in keys)
            {
                WndProc.Invoke(box, new object[] { Message.Create(box.Handle, WM_KEYDOWN, (IntPtr)char.ToUpperInvariant(key), IntPtr.Zero) });
                WndProc.Invoke(box, new object[] { Message.Create(box.Handle, WM_CHAR, (IntPtr)key, IntPtr.Zero) });
            }
        }

        /// <summary>
        /// Presses the button once the current step is over, since closing may wait for the job
        /// </summary>
        public static void Press(Form window, string buttonName)
        {
            window.BeginInvoke(new MethodInvoker(Find<Button>(window, buttonName).PerformClick));
        }

        /// <summary>
        /// Closes a message box
        /// </summary>
        public static void Dismiss(Form window)
        {
            Assert.Empty(window.Controls.Find("buttonOK", true));
            window.BeginInvoke(new MethodInvoker(window.Close));
        }

        private static Form NextWindow(HashSet<Form> seen)
        {
            for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end; Thread.Sleep(50))
            {
                Form window = OpenWindows().FirstOrDefault(form => form.IsHandleCreated && form.Visible && !seen.Contains(form));
                if (window != null)
                {
                    seen.Add(window);
                    return window;
                }
            }
            throw new TimeoutException("no new window opened");
        }

        private static Form[] OpenWindows()
        {
            try
            {
                return Application.OpenForms.Cast<Form>().ToArray();
            }
            catch (InvalidOperationException)
            {
                // The list changed while it was read
                return new Form[0];
            }
        }
    }
}
