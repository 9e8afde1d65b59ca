// Stand-in for the input panel component (C1.Win.C1InputPanel): a panel that stacks input components built on WinForms controls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes.Shared;

namespace C1.Win.C1InputPanel
{
    public abstract class InputComponent
    {
        internal Control control;
        internal C1InputPanel owner;
        bool visible = true;
        public string Text { get { return control.Text; } set { control.Text = value; } }
        public Color BackColor { get { return control.BackColor; } set { control.BackColor = value; } }
        public Color ForeColor { get { return control.ForeColor; } set { control.ForeColor = value; } }
        public virtual int Width { get { return control.Width; } set { control.Width = value; } }
        /// <summary>Space the panel leaves around the component; Left adds to the indent.</summary>
        public Padding Padding { get; set; }
        public bool Focus() { return control.Focus(); }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = control.Visible = value;
                if (owner != null) owner.PerformItemLayout();
            }
        }
    }

    public class InputGroupHeader : InputComponent
    {
        public InputGroupHeader()
        {
            Label label = new Label { TextAlign = ContentAlignment.MiddleLeft };
            label.Font = new Font(label.Font, FontStyle.Bold);
            label.Height = label.Font.Height + 6;
            control = label;
        }
    }

    public class InputButton : InputComponent
    {
        public event EventHandler Click;
        public InputButton()
        {
            control = new Button { AutoSize = true };
            control.Click += (s, e) => Click?.Invoke(this, e);
        }
    }

    public class InputLabel : InputComponent
    {
        public InputLabel()
        {
            control = new Label();
            control.TextChanged += (s, e) => Width = control.Width;
        }

        /// <summary>The wrapping width; the height follows the text (sized here, as Mono's auto-sized label does not wrap).</summary>
        public override int Width
        {
            set { control.Size = new Size(value, TextRenderer.MeasureText(control.Text, control.Font, new Size(value, 0), TextFormatFlags.WordBreak).Height); }
        }
    }

    public class InputControlHost : InputComponent
    {
        public InputControlHost(Control control) { this.control = control; }
        public Control Control { get { return control; } }
    }

    public class InputComponentCollection : Collection<InputComponent>
    {
        readonly C1InputPanel panel;
        internal InputComponentCollection(C1InputPanel panel) { this.panel = panel; }

        protected override void InsertItem(int index, InputComponent item)
        {
            base.InsertItem(index, item);
            panel.Attach(item, true);
        }

        protected override void RemoveItem(int index)
        {
            panel.Attach(this[index], false);
            base.RemoveItem(index);
            panel.PerformItemLayout();
        }

        protected override void ClearItems()
        {
            foreach (InputComponent item in this) panel.Attach(item, false);
            base.ClearItems();
            panel.PerformItemLayout();
        }

        /// <summary>Clears the items and, when dispose is true, disposes their controls.</summary>
        public void Clear(bool dispose)
        {
            List<InputComponent> items = new List<InputComponent>(this);
            Clear();
            if (dispose) foreach (InputComponent item in items) item.control.Dispose();
        }
    }

    public class C1InputPanel : Panel
    {
        int updateCount;

        public C1InputPanel()
        {
            AutoScroll = true;
            Items = new InputComponentCollection(this);
        }

        public InputComponentCollection Items { get; }
        public int GroupIndent { get; set; } = 4;
        /// <summary>The width available to components: the client width less a shown vertical scroll bar (Mono keeps it in ClientSize).</summary>
        public float GetScrollPanelWidth()
        {
            int w = ClientSize.Width, bar = SystemInformation.VerticalScrollBarWidth;
            return VerticalScroll.Visible && w + bar > Width ? w - bar : w;
        }

        public InputComponent FocusedComponent
        {
            get
            {
                foreach (InputComponent item in Items) if (item.control.ContainsFocus) return item;
                return null;
            }
        }

        public void BeginUpdate() { updateCount++; }

        public void EndUpdate()
        {
            updateCount--;
            PerformItemLayout();
        }

        public void ThemeChanged(object theme)
        {
            C1Theme t = theme as C1Theme;
            Color c;
            if (theme == null)
            {
                ResetBackColor();
                ResetForeColor();
            }
            else if (t != null)
            {
                if (t.TryGetColor("InputPanel.BackColor", out c)) BackColor = c;
                if (t.TryGetColor("InputPanel.ForeColor", out c)) ForeColor = c;
            }
        }

        internal void Attach(InputComponent item, bool add)
        {
            item.owner = add ? this : null;
            if (add)
            {
                item.control.SizeChanged += ItemSizeChanged;
                Controls.Add(item.control);
                PerformItemLayout();
            }
            else
            {
                item.control.SizeChanged -= ItemSizeChanged;
                Controls.Remove(item.control);
            }
        }

        void ItemSizeChanged(object sender, EventArgs e) { PerformItemLayout(); }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            PerformItemLayout();
        }

        /// <summary>Stacks the visible items top to bottom; the update count also blocks re-entry.</summary>
        internal void PerformItemLayout()
        {
            if (updateCount > 0) return;
            updateCount++;
            Point scroll = AutoScrollPosition;
            float width = GetScrollPanelWidth();
            int y = 0;
            foreach (InputComponent item in Items)
            {
                if (!item.Visible) continue;
                Control c = item.control;
                y += item.Padding.Top;
                if (item is InputGroupHeader) c.SetBounds(scroll.X, y + scroll.Y, (int)width, c.Height);
                else c.Location = new Point(GroupIndent + item.Padding.Left + scroll.X, y + scroll.Y);
                y += c.Height + item.Padding.Bottom;
            }
            updateCount--;
            AutoScrollMinSize = new Size(0, y);
            if (width != GetScrollPanelWidth()) PerformItemLayout();
        }
    }
}
