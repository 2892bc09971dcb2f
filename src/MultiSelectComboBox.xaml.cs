/*
 * Shows a dictionary of named options as checkable nodes in a drop-down, led by a "全选" node whose
 * click checks or clears every other node. Setting ItemsSource rebuilds _nodeList, which the
 * MultiSelectCombo list shows; setting SelectedItems checks the matching nodes and refreshes Text.
 * A checkbox click keeps the "全选" node in step with the others, rebuilds SelectedItems from the
 * checked nodes, writes Text and SelectedValue as comma-joined lists, then raises ClickItem with
 * Text. ItemsSource must be set before SelectedItems, because SelectNodes can only mark nodes that
 * already exist.
 */
#pragma warning disable 1591

namespace Founder.Year_2021_Rep.CustomControl
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Text;

    /// <summary>
    /// Interaction logic for MultiSelectComboBox.xaml
    /// </summary>
    public partial class MultiSelectComboBox : UserControl

    {
        /// <summary>
        /// Backing list for the drop-down rows; when it is not empty, index 0 is the "全选" node and
        /// each later node is one ItemsSource entry, keyed by Title.
        /// </summary>
        private ObservableCollection<Node> _nodeList;
        #region 依赖属性
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(Dictionary<string, object>), typeof(MultiSelectComboBox),
            new FrameworkPropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(Dictionary<string, object>), typeof(MultiSelectComboBox),
            new FrameworkPropertyMetadata(null, OnSelectedItemsChanged));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(MultiSelectComboBox),
                new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty DefaultTextProperty =
            DependencyProperty.Register("DefaultText", typeof(string), typeof(MultiSelectComboBox),
                new UIPropertyMetadata(string.Empty));


        /// <summary>
        /// Comma-joined SelectedValue of every checked node, in list order, written only by
        /// SetText.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register("SelectedValue", typeof(string), typeof(MultiSelectComboBox),
                new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Popup_MouseLeave sets this to false, so moving the mouse off the popup closes it.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty =
DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(MultiSelectComboBox),
new UIPropertyMetadata(false));

        #endregion
        /// <summary>
        /// define click item action
        /// </summary>
        public event Action<string> ClickItem;

        public MultiSelectComboBox()
        {
            // Must run first so that MultiSelectCombo exists before DisplayInControl assigns its
            // ItemsSource.
            InitializeComponent();

            this._nodeList = new ObservableCollection<Node>();
        }

        private void doClickItem(string text)
        {
            // The null check lets the control work with no ClickItem subscriber.
            if (ClickItem != null)
                ClickItem(text);
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>
        /// Gets or sets the items source.
        /// </summary>
        /// <value>The items source.</value>
        public Dictionary<string, object> ItemsSource
        {
            get { return (Dictionary<string, object>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected items.
        /// </summary>
        /// <value>The selected items.</value>
        public Dictionary<string, object> SelectedItems
        {
            get { return (Dictionary<string, object>)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default text.
        /// </summary>
        /// <value>The default text.</value>
        public string DefaultText
        {
            get { return (string)GetValue(DefaultTextProperty); }
            set { SetValue(DefaultTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        /// <value>The selected values.</value>
        public string SelectedValue
        {
            get { return (string)GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        /// <summary>
        /// Called when [items source changed].
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The instance containing the event data.</param>
        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MultiSelectComboBox obj = (MultiSelectComboBox)d;
            // Rebuilds the nodes from scratch, so any earlier checked state is lost.
            obj.DisplayInControl();
        }

        /// <summary>
        /// Called when [selected items changed].
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The instance containing the event data.</param>
        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MultiSelectComboBox obj = (MultiSelectComboBox)d;
            // Nodes are marked before SetText runs because SetText reads their IsSelected flags.
            // SelectNodes only sets flags to true, so nodes missing from the new dictionary keep
            // their old state.
            obj.SelectNodes();
            obj.SetText();
        }

        /// <summary>
        /// Handles the Click event of the CheckBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox checkbox = (System.Windows.Controls.CheckBox)sender;
            // The "全选" box is found by comparing its displayed Content with the same literal used
            // as that node's Title.
            if (checkbox.Content.ToString() == "全选")
            {
                if (checkbox.IsChecked.Value)
                {
                    foreach (Node node in this._nodeList)
                    {
                        node.IsSelected = true;
                    }
                }
                else
                {
                    foreach (Node node in this._nodeList)
                    {
                        node.IsSelected = false;
                    }
                }
            }
            else
            {
                // Counts checked nodes other than "全选" to decide whether that node should show as
                // checked.
                int selectedCount = 0;
                foreach (Node node in this._nodeList)
                {
                    if (node.IsSelected && node.Title != "全选")
                    {
                        selectedCount++;
                    }
                }
                // Count - 1 leaves out the "全选" node itself. Example: nodes 全选, A, B with A and B
                // checked gives 2 == 3 - 1, so "全选" becomes checked; with only A checked it is
                // cleared.
                if (selectedCount == this._nodeList.Count - 1)
                {

                    this._nodeList.FirstOrDefault(i => i.Title == "全选").IsSelected = true;
                }
                else
                {
                    this._nodeList.FirstOrDefault(i => i.Title == "全选").IsSelected = false;
                }
            }
            // SetSelectedItems changes the dictionary in place, which raises no property-change
            // callback, so Text is rebuilt here before ClickItem receives it.
            SetSelectedItems();
            SetText();
            doClickItem(this.Text);
        }


        /// <summary>
        /// Handles the Click event of the ToggleButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // An empty list has no "全选" node, so the lookup further down would have nothing to
            // find.
            if (this._nodeList.Count <= 0)
                return;
            if (!string.IsNullOrEmpty(this.Text))
            {
                // Text holds the comma-joined titles written by SetText, so splitting it gives
                // back the titles to check again when the drop-down opens.
                string[] titles = this.Text.Split(',');
                for (int i = 0; i < titles.Length; i++)
                {
                    Node obj = this._nodeList.FirstOrDefault(a => a.Title == titles[i]);
                    if (obj != null)
                    {
                        List<Node> objList = this._nodeList.ToList().FindAll(x => x.Title == titles[i]);
                        objList.ForEach(p => p.IsSelected = true);
                    }
                }
                // When no node other than "全选" is left unchecked, "全选" is checked as well. This
                // step only adds checks and never clears one.
                Node unselectedNode = this._nodeList.FirstOrDefault(node => node.IsSelected == false && node.Title != "全选");
                if (unselectedNode == null) this._nodeList.FirstOrDefault(item => item.Title == "全选").IsSelected = true;
            }
        }



        /// <summary>
        /// Handles the MouseLeave event of the Popup control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        private void Popup_MouseLeave(object sender, MouseEventArgs e)
        {
            // Skips writing the property when the popup is already closed.
            if (this.IsDropDownOpen == false)
                return;
            this.IsDropDownOpen = false;
        }
        #region 自定义的方法

        /// <summary>
        /// Selects the nodes.
        /// </summary>
        private void SelectNodes()
        {
            if (this.SelectedItems == null)
            {
                return;
            }
            foreach (KeyValuePair<string, object> keyValue in this.SelectedItems)
            {
                Node obj = this._nodeList.FirstOrDefault(i => i.Title == keyValue.Key);
                if (obj != null)
                {
                    obj.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Sets the selected items.
        /// </summary>
        private void SetSelectedItems()
        {
            if (this.SelectedItems == null)
            {
                // Assigning a new dictionary here raises OnSelectedItemsChanged. The Clear and Add
                // calls after it change the same instance in place and raise nothing.
                SelectedItems = new Dictionary<string, object>();
            }
            SelectedItems.Clear();
            foreach (Node item in this._nodeList)
            {
                // Node titles are ItemsSource keys, so the indexer at the next line gets back each
                // checked node's value. "全选" is left out because it is not a key.
                if (item.IsSelected && item.Title != "全选" && ItemsSource.Count > 0)
                {
                    SelectedItems.Add(item.Title, ItemsSource[item.Title]);
                }
            }
        }

        /// <summary>
        /// Displays the in control.
        /// </summary>
        private void DisplayInControl()
        {
            this._nodeList.Clear();
            // Text is reset to an empty string here, not to DefaultText; SetText later falls back
            // to DefaultText.
            this.Text = "";
            if (ItemsSource == null)
            {
                return;
            }
            if (ItemsSource.Count > 0)
            {

            // The "全选" node is added only when there is at least one entry. An empty dictionary
            // gives an empty list, and ToggleButton_Click then returns early.
            this._nodeList.Add(new Node("全选"));
            }
            foreach (KeyValuePair<string, object> keyValue in ItemsSource)
            {
                var nodeItem = new Node(keyValue.Key, keyValue.Value);
                this._nodeList.Add(nodeItem);
            }
            // The same collection instance is assigned on every rebuild; it is cleared and
            // refilled above, and ObservableCollection reports those changes to the list.
            MultiSelectCombo.ItemsSource = this._nodeList;
        }

        /// <summary>
        /// Sets the text.
        /// </summary>
        private void SetText()
        {
            if (this.SelectedItems != null)
            {
                StringBuilder sb = new StringBuilder();
                StringBuilder sbSelectedValue = new StringBuilder();
                foreach (Node node in this._nodeList)
                {
                    // This test fails only for a checked "全選"-titled node, so "全选" never appears
                    // in Text or SelectedValue. Example: A=1 and B=2 checked gives Text "A,B" and
                    // SelectedValue "1,2".
                    if (node.IsSelected == false || node.Title != "全选")
                    {
                        if (node.IsSelected)
                        {
                            sb.Append(node.Title);
                            sb.Append(',');
                            sbSelectedValue.Append(node.SelectedValue);
                            sbSelectedValue.Append(',');
                        }

                    }
                }

                // TrimEnd removes the comma appended after the last title.
                this.Text = sb.ToString().TrimEnd(',');
                this.SelectedValue = sbSelectedValue.ToString().TrimEnd(',');
            }

            // Runs even when SelectedItems is null, so an empty Text always shows DefaultText
            // instead.
            if (string.IsNullOrEmpty(this.Text))
            {
                this.Text = this.DefaultText;
            }
        }
        #endregion
    }
}
