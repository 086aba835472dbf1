/*
 * A WinForms tag entry box: a flow panel holds one TagControl per tag, followed by a borderless
 * text box where new tags are typed. Return or Space commits the typed text as a tag, Backspace in
 * an empty box removes the last tag, and each tag's glyph removes that tag. Text exposes the tags
 * as a comma-joined string, cached in _text and rebuilt when _textValid is false; setting it
 * replaces all tags. Suggestions come from SetAutoComplete and exclude text that is already a tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole.Logging
{
    public class TagEditBox : UserControl
    {
        /// <summary>
        /// Live suggestion source for the text box; tags are taken out of it as they are added, and
        /// it is refilled from _originalAutoCompleteItems on reset.
        /// </summary>
        private AutoCompleteStringCollection _autoComplete = new AutoCompleteStringCollection();

        private string[] _originalAutoCompleteItems = new string[0];

        private readonly Keys[] _autoCompleteCompletionKeys = new Keys[] {Keys.Return, Keys.Space};

        /// <summary>
        /// Tells whether _text matches the current tags; removing a control clears it, and the next
        /// Text read rebuilds.
        /// </summary>
        private bool _textValid = false;

        private string _text = string.Empty;

        private System.ComponentModel.IContainer components = null;

        public TagEditBox()
        {
            InitializeComponent();

            TabIndex = 0;
            TabStop = true;

            textBox1.TabIndex = 1;
            textBox1.TabStop = true;
            textBox1.Visible = false;

            textBox1.KeyDown += TextBox1_KeyDown;
            // Leaving the box discards any uncommitted text and hides it until the panel is
            // clicked or the control gets focus again.
            textBox1.LostFocus += (sender, args) =>
            {
                textBox1.Text = string.Empty;

                textBox1.Visible = false;
            };

            flowLayoutPanel1.Click += (sender, args) => RepositionTextEntryAsLastItem();
            flowLayoutPanel1.ControlRemoved += FlowLayoutPanel1_ControlRemoved;

            EnabledChanged += (sender, args) =>
            {
                textBox1.Visible = false;
                flowLayoutPanel1.BackColor = Enabled ? SystemColors.ControlLightLight : SystemColors.Control;

                Invalidate();
            };
            GotFocus += (sender, args) => { RepositionTextEntryAsLastItem(); };
        }

        /// <summary>
        /// Reports the focus of whichever child is active, and false when there is none.
        /// </summary>
        public override bool Focused => ActiveControl?.Focused ?? false;

        public Color TagBackgroundColor { get; set; }

        public override Size GetPreferredSize(Size proposedSize)
        {
            proposedSize = base.GetPreferredSize(proposedSize);

            return proposedSize;
        }

        public void SetAutoComplete(string autoCompleteList)
        {
            // Input is split on spaces and commas with duplicates dropped, so "a, b a" yields a
            // and b.
            _originalAutoCompleteItems = CSVStringToHashSet(autoCompleteList).ToArray();
            _autoComplete = new AutoCompleteStringCollection();
            _autoComplete.AddRange(_originalAutoCompleteItems);

            textBox1.AutoCompleteCustomSource = _autoComplete;
            textBox1.AutoCompleteSource = AutoCompleteSource.CustomSource;
            textBox1.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        }

        /// <summary>
        /// Shows and focuses the entry box, adding it back to the panel if a tag clear has detached
        /// it.
        /// </summary>
        private void TagEditBox_Click(object sender, EventArgs e)
        {
            textBox1.Visible = true;
            textBox1.Focus();
            if (textBox1.Parent == null)
            {
                flowLayoutPanel1.Controls.Add(textBox1);
            }
        }

        private void FlowLayoutPanel1_ControlRemoved(object sender, ControlEventArgs e)
        {
            _textValid = false;
            OnTextChanged(EventArgs.Empty);
        }

        public override string Text
        {
            get
            {
                if (!_textValid)
                {
                    // The rebuild also resets the suggestion list and takes every current tag out
                    // of it.
                    _text = GetTagsAsText();
                    _textValid = true;
                }
                return _text;
            }

            set
            {
                // With a handle, the tags are built on a worker thread that marshals the UI work
                // back through Invoke, so the setter returns before the tags exist; before a
                // handle exists it runs synchronously.
                if (IsHandleCreated)
                {
                    Task.Run(() => AddTagsFromList(value));
                }
                else
                {
                    AddTagsFromList(value);
                }
            }
        }

        private string GetTagsAsText()
        {
            StringBuilder sb = new StringBuilder();
            ResetAutoComplete();
            // Despite its name, first becomes true after the first tag, so a comma precedes every
            // tag but the first: tags a and b give "a,b".
            bool first = false;
            foreach (Control c in flowLayoutPanel1.Controls)
            {
                if (c is TagControl)
                {
                    // Remove item from autocomplete list if the tag already exists
                    if (_autoComplete.Contains(c.Text))
                    {
                        _autoComplete.Remove(c.Text);
                    }

                    sb.AppendFormat("{0}{1}", first ? "," : string.Empty, c.Text);
                    first = true;
                }
            }
            return sb.ToString();
        }

        private void ResetAutoComplete()
        {
            _autoComplete.Clear();
            _autoComplete.AddRange(_originalAutoCompleteItems);
        }

        private void AddTagsFromList(string text)
        {
            // Marking the empty cache valid lets each AddTag call append to it, so the text is
            // built up alongside the tags.
            _text = string.Empty;
            _textValid = true;
            MethodInvoker update = () =>
            {
                flowLayoutPanel1.SuspendLayout();
                ResetAutoComplete();
                if (!string.IsNullOrEmpty(text))
                {
                    // ClearTags also removes textBox1, so it is re-added after the tags to stay
                    // last.
                    ClearTags();
                    var result = CSVStringToHashSet(text);
                    foreach (string tagText in result)
                    {
                        AddTag(tagText);
                    }

                    flowLayoutPanel1.Controls.Add(textBox1);

                    OnTextChanged(EventArgs.Empty);
                }
                else
                {
                    // Only run if there are any tags set
                    // This should be a very small performance optimization at startup
                    if (flowLayoutPanel1.Controls.Count > 1)
                    {
                        // Here textBox1 stays detached; RepositionTextEntryAsLastItem and
                        // TagEditBox_Click add it back when its Parent is null.
                        ClearTags();
                        OnTextChanged(EventArgs.Empty);
                    }
                }
                flowLayoutPanel1.ResumeLayout();
            };
            if (InvokeRequired)
            {
                Invoke(update);
            }
            else
            {
                update();
            }
        }

        private HashSet<string> CSVStringToHashSet(string text)
        {
            char[] seperators = new char[] { ' ', ',' };
            // text must be non-null, since Split is called on it directly; a tag can never contain
            // a space or a comma.
            return new HashSet<string>(text.Split(seperators, StringSplitOptions.RemoveEmptyEntries));
        }

        private void ClearTags()
        {
            // Unhooking keeps Clear from running FlowLayoutPanel1_ControlRemoved, which would mark
            // the cache invalid and raise TextChanged; callers raise TextChanged once themselves.
            flowLayoutPanel1.ControlRemoved -= FlowLayoutPanel1_ControlRemoved;
            flowLayoutPanel1.Controls.Clear();
            flowLayoutPanel1.ControlRemoved += FlowLayoutPanel1_ControlRemoved;
        }

        private void TextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the emptiness test trims; the tag itself keeps the untrimmed text.
            var length = textBox1.Text.Trim().Length;

            if (_autoCompleteCompletionKeys.Contains(e.KeyCode))
            {
                if (length > 0)
                {
                    AddTag(textBox1.Text);

                    RepositionTextEntryAsLastItem();

                    // Trigger changed event
                    OnTextChanged(EventArgs.Empty);
                }
                // Return and Space are swallowed even when nothing was committed, so neither
                // reaches the text box.
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Back && length == 0)
            {
                if (flowLayoutPanel1.Controls.Count > 1)
                {
                    // Index Count - 2 is the control just before textBox1 while the text box is
                    // last; the removal also runs FlowLayoutPanel1_ControlRemoved, invalidating
                    // the cached text.
                    flowLayoutPanel1.Controls.RemoveAt(flowLayoutPanel1.Controls.Count - 2);

                    RepositionTextEntryAsLastItem();

                    // Trigger changed event
                    OnTextChanged(EventArgs.Empty);

                    e.SuppressKeyPress = true;
                }
            }
        }

        private void RepositionTextEntryAsLastItem()
        {
            if (textBox1.Parent == null)
            {
                flowLayoutPanel1.Controls.Add(textBox1);
            }
            else
            {
                // A child index of Count places the text box after every tag.
                flowLayoutPanel1.Controls.SetChildIndex(textBox1, flowLayoutPanel1.Controls.Count);
            }

            textBox1.Text = string.Empty;
            textBox1.Visible = true;
            textBox1.Focus();
            flowLayoutPanel1.ScrollControlIntoView(textBox1);
        }

        private void AddTag(string tagText)
        {
            TagControl newTagControl = new TagControl()
            {
                Text = tagText,
                TagBackgroundColor = TagBackgroundColor
            };

            // Keeps the suggestions from offering a tag that already exists.
            if (_autoComplete.Contains(tagText))
            {
                _autoComplete.Remove(tagText);
            }

            flowLayoutPanel1.Controls.Add(newTagControl);

            // An invalid cache is left alone, because the next Text read rebuilds it from the
            // controls.
            if (_textValid)
            {
                if (string.IsNullOrEmpty(_text))
                {
                    _text = tagText;
                }
                else
                {
                    _text = _text + "," + tagText;
                }
            }
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(490, 92);
            this.panel1.TabIndex = 0;
            this.panel1.Margin = System.Windows.Forms.Padding.Empty;
            this.panel1.Padding = System.Windows.Forms.Padding.Empty;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Controls.Add(this.textBox1);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = System.Windows.Forms.Padding.Empty;
            this.flowLayoutPanel1.Margin = System.Windows.Forms.Padding.Empty;
            this.flowLayoutPanel1.Size = new System.Drawing.Size(355, 20);
            this.flowLayoutPanel1.TabIndex = 6;
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(3, 4);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(138, 20);
            this.textBox1.MinimumSize = new System.Drawing.Size(100, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.WordWrap = false;
            this.textBox1.Padding = System.Windows.Forms.Padding.Empty;
            this.textBox1.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            // 
            // TagEditBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "TagEditBox";
            this.Size = new System.Drawing.Size(490, 92);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Holds the TagControls in order with textBox1 normally last, the order the Backspace
        /// handler depends on.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TextBox textBox1;

        #endregion
    }
}
