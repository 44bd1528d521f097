using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Answers the dialogs that a job shows, in order, from a WinForms timer: each answer checks
    /// the box or picks the list row named by each fill, else types it into the text box, then
    /// clicks its button. Seen holds the texts of each dialog answered.
    /// </summary>
    internal sealed class DialogAnswers : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 50 };
        private readonly HashSet<Form> answered = new HashSet<Form>();

        public DialogAnswers(params string[][] answers)
        {
            var queue = new Queue<string[]>(answers);
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => queue.Count > 0 && f.Visible && answered.Add(f));
                if (form == null)
                {
                    return;
                }

                var answer = queue.Dequeue();
                var controls = All(form).ToList();
                Seen.Add(string.Join("|", controls.Select(c => c.Text)));
                foreach (var fill in answer.Skip(1))
                {
                    switch (controls.FirstOrDefault(c => c.Text == fill) ?? controls.First(c => c is TextBox || (c as ListBox)?.FindStringExact(fill) >= 0))
                    {
                        case CheckBox box:
                            box.Checked = true;
                            break;
                        case RadioButton radio:
                            radio.Checked = true;
                            break;
                        case ListBox list:
                            list.SelectedIndex = list.FindStringExact(fill);
                            break;
                        case Control text:
                            text.Text = fill;
                            break;
                    }
                }

                controls.OfType<Button>().First(b => b.Text == answer[0]).PerformClick();
            };
            timer.Start();
        }

        public List<string> Seen { get; } = new List<string>();

        public static string[] Click(string button, params string[] fills)
        {
            return new[] { button }.Concat(fills).ToArray();
        }

        private static IEnumerable<Control> All(Control parent)
        {
            return new[] { parent }.Concat(parent.Controls.Cast<Control>().SelectMany(All));
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
