using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PrivateCloud.Tests
{
    /// <summary>Closes the message boxes that a call shows (as a click on the close box would) and keeps their texts.</summary>
    public static class MessageBoxes
    {
        public static List<string> Answer(Action call)
        {
            List<string> texts = new List<string>();
            using (Timer closer = new Timer { Interval = 100 })
            {
                closer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        // Mono's message box keeps its text in this field
                        texts.Add(box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box).ToString());
                        box.Close();
                    }
                };
                closer.Start();
                call();
            }
            return texts;
        }
    }
}
