/*
 * A WinForms timer polls every 50 ms for visible modal forms, records each one's text once, and
 * sets its DialogResult from the caller's answer function, which answers Yes when none is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BELMEVEL.Analytics.Tests
{
    /// <summary>
    /// Answers the modal message boxes and dialogs the program opens while a test drives it (under Xvfb):
    /// each one is recorded by its text and closed with the answer the test gives.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        public readonly List<string> Shown = new List<string>();
        private readonly Func<string, DialogResult> answer;
        private readonly Timer timer = new Timer { Interval = 50 };
        private readonly HashSet<Form> answered = new HashSet<Form>();

        public Dialogs(Func<string, DialogResult> answer = null)
        {
            this.answer = answer ?? (text => DialogResult.Yes);
            timer.Tick += (s, e) => Answer();
            timer.Start();
        }

        private void Answer()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                // answered.Add returns false for a form already seen, so a dialog left open by a
                // None answer is not recorded again.
                if (!form.Modal || !form.Visible || !answered.Add(form)) continue;
                // Message boxes keep their text in a private msgbox_text field, while other forms
                // are recorded by type name. A box lacking a button for the answer gets OK
                // instead.
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                string message = text != null ? (string)text.GetValue(form) : form.GetType().Name;
                Shown.Add(message);
                DialogResult result = answer(message);
                if (text != null && !HasButton(form, result.ToString())) result = DialogResult.OK;
                form.DialogResult = result;
            }
        }

        private static bool HasButton(Form form, string caption)
        {
            return form.Controls.OfType<Button>().Any(b => b.Text.Replace("&", "") == caption);
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
