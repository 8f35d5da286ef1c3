/*
 * Specializes the generic property editor runner for MacTypeEditor by supplying how an editor is
 * called.
 */
using System;
using System.ComponentModel;
using MacPropertyGrid;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Properties;

namespace TestToolMac.CustomUI
{
    public class PropertyEditorRunnerMac : PropertyEditorRunnerBase<MacTypeEditor>
    {
        public PropertyEditorRunnerMac(object instance, string propertyName) : base(instance, propertyName)
        {
        }

        public PropertyEditorRunnerMac(object instance, string propertyName, IServiceProvider serviceProvider) : base(instance, propertyName, serviceProvider)
        {
        }

        /// <summary>
        /// Passes the property's current value, read from Instance, together with the base's
        /// Context and service provider, and returns whatever the editor produces.
        /// </summary>
        protected override Object RunEditor(MacTypeEditor editor, PropertyDescriptor pd) => 
            editor.EditValue(Context, serviceProvider, pd.GetValue(Instance));



        /// <summary>
        /// A shortcut that uses the constructor without a service provider and returns the result
        /// of Run.
        /// </summary>
        public static object Run(object instance, string propertyName)
        {
            var sref = new PropertyEditorRunnerMac(instance, propertyName);
            return sref.Run();
        }

    }
}
