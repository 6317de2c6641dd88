using System;
using System.Reflection;
using System.Windows.Forms;

// Windows Forms under Mono keeps one X connection: the tests take turns on it.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Helpers
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Calls a method the program reaches through an event (a click, a key).</summary>
        public static object Call(object target, string name, params object[] args)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethod(name, Any | BindingFlags.DeclaredOnly, null, Array.ConvertAll(args, a => a.GetType()), null);
                if (m != null)
                    return m.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        public static T Field<T>(object target, string name)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null)
                    return (T)f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static void Click(Control c)
        {
            Call(c, "OnClick", EventArgs.Empty);
        }

        /// <summary>Answers the next modal box of that title once it shows, and keeps its text.</summary>
        public static Func<string> Answer(string title, DialogResult answer)
        {
            string text = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms)
                {
                    if (box.Text != title || !box.Modal || box.DialogResult != DialogResult.None)
                        continue;
                    timer.Dispose();
                    var field = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    text = field != null ? (string)field.GetValue(box) : box.Text;
                    box.DialogResult = answer;
                    return;
                }
            };
            timer.Start();
            return () => text;
        }

        /// <summary>Pumps messages until the condition holds or the time is up.</summary>
        public static bool PumpUntil(Func<bool> done, int ms = 20000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
            return done();
        }
    }
}
