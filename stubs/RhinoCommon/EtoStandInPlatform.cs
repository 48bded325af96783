// Stand-in for the Eto platform that Rhino supplies: handlers that draw nothing, keep the values
// set on them and, as a native control does, raise the widget's change event when a value changes.
using System;
using System.Collections.Generic;
using System.Reflection;
using Eto.Forms;

namespace Rhino.UI
{
    public class EtoStandInPlatform : Eto.Platform
    {
        public override string ID => "RhinoStandIn";

        public EtoStandInPlatform()
        {
            foreach (var type in new[] { typeof(Application.IHandler), typeof(Panel.IHandler), typeof(TableLayout.IHandler),
                typeof(Label.IHandler), typeof(Button.IHandler), typeof(CheckBox.IHandler), typeof(NumericStepper.IHandler),
                typeof(DropDown.IHandler), typeof(FilePicker.IHandler) })
            {
                var create = typeof(DispatchProxy).GetMethod(nameof(DispatchProxy.Create)).MakeGenericMethod(type, typeof(Handler));
                Add(type, () => create.Invoke(null, null));
            }
        }

        /// <summary>Creates the Eto application on this platform, once per process.</summary>
        public static void Start()
        {
            if (Application.Instance == null)
                new Application(new EtoStandInPlatform());
        }

        public class Handler : DispatchProxy
        {
            readonly Dictionary<string, object> values = new Dictionary<string, object> { ["Enabled"] = true, ["Visible"] = true };

            protected override object Invoke(MethodInfo method, object[] args)
            {
                var name = method.Name.Substring(method.Name.IndexOf('_') + 1);
                if (method.Name.StartsWith("set_") && args.Length == 1)
                {
                    values.TryGetValue(name, out var old);
                    values[name] = args[0];
                    if (!Equals(old, args[0]) && values.TryGetValue("Widget", out var widget))
                        widget.GetType().GetMethod($"On{name}Changed", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(EventArgs) }, null)
                            ?.Invoke(widget, new object[] { EventArgs.Empty });
                    return null;
                }
                var type = method.ReturnType;
                if (method.Name.StartsWith("get_") && values.TryGetValue(name, out var value))
                    return value;
                // Methods other than property getters and setters do nothing here and return their
                // type's default, unlike native handlers.
                return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            }
        }
    }
}
