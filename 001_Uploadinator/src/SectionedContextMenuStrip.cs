/*
 * A context menu whose items are rebuilt from a list of item sections, with a separator between
 * consecutive non-empty sections. Adding, removing or replacing a section triggers a rebuild
 * through the list's change event.
 */
using System.Collections.Generic;

using System.Windows.Forms;
using System.ComponentModel;

namespace Uploadinator
{
    class SectionedContextMenuStrip : ContextMenuStrip
    {
        public BindingList<SectionedContextMenuStripSection> Sections { get; set; }

        public SectionedContextMenuStrip()
        {
            this.Init();
        }

        public SectionedContextMenuStrip(System.ComponentModel.IContainer container)
            : base(container)
        {
            this.Init();
        }

        private void Init()
        {
            this.Sections = new BindingList<SectionedContextMenuStripSection>();
            this.Sections.ListChanged += (sender, e) => this.Refresh();
        }

        /// <summary>
        /// For example, sections [two items, empty, one item] give two items, one separator, then
        /// one item. Empty sections are skipped entirely, so no leading, trailing or doubled
        /// separators appear.
        /// </summary>
        public override void Refresh()
        {
            this.Items.Clear();
            bool isFirstItem = true;
            foreach(var section in this.Sections)
            {
                if (section.Count == 0)
                    continue;
                if (!isFirstItem)
                    this.Items.Add(new ToolStripSeparator());
                else
                    isFirstItem = false;
                this.Items.AddRange(section);
            }
        }
    }

    class SectionedContextMenuStripSection : ToolStripItemCollection
    {
        /// <summary>
        /// Each section's collection needs an owning ToolStrip, so a separate ContextMenuStrip is
        /// created for it.
        /// </summary>
        public SectionedContextMenuStripSection()
            : base(new ContextMenuStrip(), new ToolStripItem[] { })
        { }

        public SectionedContextMenuStripSection(ToolStripItem[] value)
            : base(new ContextMenuStrip(), value)
        { }
    }
}
