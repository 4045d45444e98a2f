using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// Answers the modal dialogs that a job opens, as a person would: each step is handed the next
/// form that shows, from an Application.Idle handler, and sets its controls or presses its
/// buttons by name. A step may open a further dialog, which the next step answers. A step that
/// fails, or a dialog with no step left, is closed and fails the test.
/// </summary>
static class Dialogs
{
    public static void Answer(Action job, params Action<Form>[] steps)
    {
        HashSet<Form> answered = new HashSet<Form>();
        int next = 0;
        Exception failure = null;
        EventHandler idle = (sender, e) =>
        {
            Form shown = null;
            foreach (Form form in Application.OpenForms)
                shown = form;
            if (shown == null || !shown.Visible || !answered.Add(shown))
                return;
            try
            {
                Assert.True(next < steps.Length, "A dialog with no step showed: " + shown.Text);
                steps[next++](shown);
            }
            catch (Exception error)
            {
                failure = failure ?? error;
                shown.Close();
            }
        };
        Application.Idle += idle;
        try
        {
            job();
        }
        finally
        {
            Application.Idle -= idle;
        }
        if (failure != null)
            ExceptionDispatchInfo.Capture(failure).Throw();
        Assert.Equal(steps.Length, next);
    }

    public static T Find<T>(Form form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true)[0];
    }

    public static void Press(Form form, string button)
    {
        Find<Button>(form, button).PerformClick();
    }
}
