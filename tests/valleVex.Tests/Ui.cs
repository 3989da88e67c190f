/*
 * Form code runs on a single-threaded-apartment thread. While a modal box pumps messages, that
 * thread's Windows Forms timer fires every 100 ms, finds open MessageBoxForm windows, reads their
 * private msgbox_text, answers with the given DialogResult and closes them. The texts come back in
 * the order they were read, and an exception from the body is rethrown, wrapped, on the caller's
 * thread. Find and Node search every level for a control by name or a tree node by text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace valleVex.Tests
{
    /// <summary>
    /// Runs form code on a thread of its own, as the processor does, and closes each message box
    /// the code shows, keeping its text and answering it.
    /// </summary>
    public static class Ui
    {
        public static List<string> Run(Action body, DialogResult answer = DialogResult.OK)
        {
            var messages = new List<string>();
            Exception error = null;
            var thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // ToList copies the matches because closing a box changes OpenForms.
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        // DialogResult is set before Close so the code that showed the box
                        // receives this answer.
                        box.DialogResult = answer;
                        box.Close();
                    }
                };
                timer.Start();
                try { body(); }
                catch (Exception ex) { error = ex; }
                finally { timer.Stop(); }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                throw new Exception("Form code failed", error);
            return messages;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // First throws when no control has the name.
            return (T)parent.Controls.Find(name, true).First();
        }

        public static TreeNode Node(TreeView tree, string text)
        {
            return All(tree.Nodes).First(n => n.Text == text);
        }

        static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            // Each node is followed by its descendants, depth first.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }
    }
}
