/*
 * Lists PluginsHandler.Plugins by name, in order, so a list index is also a plugin index. Run is
 * enabled only while a row is selected. The chosen plugin's result, when it is not null, is added
 * through Program._itemAdder, and then the form closes.
 */
using System;
using System.Windows.Forms;

namespace Uploadinator
{
    /// <summary>
    /// Lists the loaded plugins and runs the chosen one; what it returns goes to the adder.
    /// </summary>
    public partial class FormPlugins : Form
    {
        public FormPlugins()
        {
            InitializeComponent();
            foreach (var plugin in PluginsHandler.Plugins)
                listBoxPlugins.Items.Add(plugin.Name);
            // With no plugins, the label names the folder that was searched.
            labelInfo.Text = PluginsHandler.Plugins.Count == 0 ? "No plugins were found in " + PluginsHandler.PluginsPath : "Choose a plugin to run:";
        }

        private void listBoxPlugins_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonRun.Enabled = listBoxPlugins.SelectedIndex >= 0;
        }

        private void buttonRun_Click(object sender, EventArgs e)
        {
            var result = PluginsHandler.Plugins[listBoxPlugins.SelectedIndex].Run();
            result?.AddTo(Program._itemAdder);
            Close();
        }
    }
}
