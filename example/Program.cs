// The host's part, as Rhino does it: load the plug-in, open a document with an active view,
// open the PPI panel for it and print what the panel shows, control by control.
using System;
using Eto.Forms;
using Rhino;
using Rhino.PlugIns;
using Rhino.UI;

class Program
{
    static void Main()
    {
        PlugIn.Load(typeof(RhiPpi.RhiPpi));
        var doc = RhinoDoc.Create(new System.Drawing.Size(1600, 900));
        var panel = (Panel)Panels.OpenPanel(RhiPpi.RhiPpiPanel.PanelId, doc);
        Console.WriteLine($"Panel \"{Panels.Registered[RhiPpi.RhiPpiPanel.PanelId].Caption}\" for a document with a 1600 x 900 viewport:");
        foreach (var control in panel.Children)
        {
            switch (control)
            {
                case Label label: Console.WriteLine($"  label:    {label.Text}"); break;
                case NumericStepper stepper: Console.WriteLine($"  stepper:  {stepper.Value}"); break;
                case DropDown dropDown: Console.WriteLine($"  drop-down: {dropDown.SelectedValue}"); break;
                case CheckBox checkBox: Console.WriteLine($"  check box: {checkBox.Text} = {checkBox.Checked}"); break;
                case FilePicker picker: Console.WriteLine($"  folder:   {picker.FilePath}"); break;
                case Button button: Console.WriteLine($"  button:   {button.Text}"); break;
            }
        }
    }
}
