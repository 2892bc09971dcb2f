/*
 * Sets up a demo window: the constructor fills the Fruits and Prices controls with literal data
 * and wires their events, and each handler writes a short report into Status. The button handler
 * swaps Prices to a new array, which the change handler counts. Once the window's content is
 * rendered, Tree is given Pear as its selected item.
 */
namespace Founder.Year_2021_Rep.CustomControl.Example
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Puts each control of the library to use on made-up data.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 初始化 <see cref="MainWindow"/> 类的新实例。
        /// </summary>
        public MainWindow()
        {
            this.InitializeComponent();

            this.Fruits.ItemsSource = new Dictionary<string, object> { { "Apple", 1 }, { "Pear", 2 }, { "Plum", 3 } };
            this.Fruits.SelectedItems = new Dictionary<string, object> { { "Pear", 2 } };
            this.Fruits.ClickItem += text => this.Status.Text = "Text: " + text + ", SelectedValue: " + this.Fruits.SelectedValue;

            // Subscribed before the first assignment below, so that assignment can be reported
            // too, as "Rows: 2".
            this.Prices.OnItemsSourceChangedHandler += this.Prices_ItemsSourceChanged;
            this.Prices.ItemsSource = new[] { new { Name = "Apple", Price = 3 }, new { Name = "Pear", Price = 4 } };
        }

        private void Prices_ItemsSourceChanged(RoutedPropertyChangedEventArgs<IEnumerable> e)
        {
            this.Status.Text = "Rows: " + e.NewValue.Cast<object>().Count();
        }

        /// <summary>
        /// Expects the event's original source to be a DataGridRow; the cast throws otherwise.
        /// </summary>
        private void Prices_DataRowClick(object sender, RoutedEventArgs e)
        {
            this.Status.Text = "Clicked row " + ((DataGridRow)e.OriginalSource).GetIndex();
        }

        private void Prices_RowDoubleClick(object sender, RoutedEventArgs e)
        {
            this.Status.Text = "Double-clicked row " + ((RowDoubleClickRoutedEventArgs)e).DataGridRowEventArg.Row.GetIndex();
        }

        private void NewItemsSource_Click(object sender, RoutedEventArgs e)
        {
            // Three rows, so the change handler shows "Rows: 3".
            this.Prices.ItemsSource = new[] { new { Name = "Plum", Price = 5 }, new { Name = "Fig", Price = 6 }, new { Name = "Kiwi", Price = 2 } };
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Runs after rendering rather than in the constructor.
            this.Tree.SelectedItemExtend = this.Pear;
        }
    }
}
