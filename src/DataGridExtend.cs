/*
 * Extends the WPF DataGrid so that clicks and double-clicks on rows, and changes of ItemsSource,
 * reach callers in two ways: as bubbling routed events and as plain CLR Action events. Each row is
 * wired up in OnLoadingRow. Its mouse handlers then raise the routed event first and the CLR event
 * second. When ItemsSource changes, subscribers are told, and then, if enabled, the stored
 * SortMemberPath and SortMemberDirection are written back to the matching column's SortDirection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Founder.Year_2021_Rep.CustomControl
{
    public class DataGridExtend : DataGrid
    {
        /// <summary>
        /// Registered for the routed-event identity only; OnItemsSourceChanged stamps it on the
        /// args it hands to OnItemsSourceChangedHandler, but it is never raised through the element
        /// tree.
        /// </summary>
        public static readonly RoutedEvent ItemsSourceChangedEvent = EventManager.RegisterRoutedEvent(
       "ItemsSourceChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DataGridExtend));

        public event Action<RoutedPropertyChangedEventArgs<IEnumerable>> OnItemsSourceChangedHandler;


        /// <summary>
        /// CLR counterpart of RowDoubleClick, invoked after the routed event with the same
        /// DataGridRowEventArgs the routed args carry.
        /// </summary>
        public event Action<object, DataGridRowEventArgs> OnRowDoubleClickHandler;

        public event Action<object, DataGridRowEventArgs> OnRowClickHandler;

        /// <summary>
        /// Raised with the grid, not the row, as source; the row travels in
        /// RowDoubleClickRoutedEventArgs.DataGridRowEventArg.
        /// </summary>
        public static readonly RoutedEvent RowDoubleClickRoutedEvent = EventManager.RegisterRoutedEvent(
               "RowDoubleClick", RoutingStrategy.Bubble, typeof(EventHandler<DataGridRowEventArgs>), typeof(DataGridExtend));

        /// <summary>
        /// 排序方向
        /// </summary>
        public static readonly DependencyProperty SortMemberDirectionProperty = DependencyProperty.Register(
            "SortMemberDirection", typeof(ListSortDirection?), typeof(DataGridExtend), new UIPropertyMetadata(null));

        /// <summary>
        /// 排序方向
        /// </summary>
        public ListSortDirection? SortMemberDirection
        {
            get { return (ListSortDirection?)GetValue(SortMemberDirectionProperty); }
            set { SetValue(SortMemberDirectionProperty, value); }
        }

        /// <summary>
        /// 排序路径
        /// </summary>
        public static readonly DependencyProperty SortMemberPathProperty = DependencyProperty.Register(
            "SortMemberPath", typeof(string), typeof(DataGridExtend), new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// 排序路径
        /// </summary>
        public string SortMemberPath
        {
            get { return (string)GetValue(SortMemberPathProperty); }
            set { SetValue(SortMemberPathProperty, value); }
        }

        /// <summary>
        /// DataGrid控件双击事件
        /// </summary>
        public event RoutedEventHandler RowDoubleClick
        {
            add
            {
                this.AddHandler(RowDoubleClickRoutedEvent, value);
            }
            remove
            {
                this.RemoveHandler(RowDoubleClickRoutedEvent, value);
            }
        }

        public DataGridExtend()
            : base()
        {
        }

        /// <summary>
        /// Unlike the double-click event, this is raised with the clicked DataGridRow as its
        /// source, so handlers read the row from e.Source.
        /// </summary>
        public static readonly RoutedEvent DataGridRowClickEvent = EventManager.RegisterRoutedEvent(
            "DataGridRowClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DataGridExtend));

        /// <summary>
        /// DataGrid控件点击事件
        /// </summary>
        public event RoutedEventHandler DataRowClick
        {
            add
            {
                this.AddHandler(DataGridRowClickEvent, value);
            }
            remove
            {
                this.RemoveHandler(DataGridRowClickEvent, value);
            }
        }

        /// <summary>
        /// 修改ItemsSource后是否排序
        /// </summary>
        public static readonly DependencyProperty isResetSortOnItemsSourceChangedProperty = DependencyProperty.Register(
            "isResetSortOnItemsSourceChanged", typeof(bool), typeof(DataGridExtend), new UIPropertyMetadata(false));

        /// <summary>
        /// 修改ItemsSource后是否排序
        /// </summary>
        public bool isResetSortOnItemsSourceChanged
        {
            get { return (bool)GetValue(isResetSortOnItemsSourceChangedProperty); }
            set { SetValue(isResetSortOnItemsSourceChangedProperty, value); }
        }

        public static readonly DependencyProperty IsAllSelectedProperty =
     DependencyProperty.Register("IsAllSelected", typeof(bool), typeof(DataGridExtend), new UIPropertyMetadata(false));

        public bool IsAllSelected
        {
            get { return (bool)GetValue(IsAllSelectedProperty); }
            set { SetValue(IsAllSelectedProperty, value); }
        }





        protected override void OnLoadingRow(DataGridRowEventArgs e)
        {
            // Removing before adding keeps a row that is loaded again, such as a recycled
            // virtualized row, from being subscribed twice and raising each click twice.
            e.Row.MouseUp -= Row_MouseUp;
            e.Row.MouseUp += Row_MouseUp;

            //双击事件
            e.Row.PreviewMouseDoubleClick -= Row_PreviewMouseDoubleClick;
            e.Row.PreviewMouseDoubleClick += Row_PreviewMouseDoubleClick;

            base.OnLoadingRow(e);
        }

        /// <summary>
        /// 处理行单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Row_MouseUp(object sender, MouseButtonEventArgs e)
        {
            DataGridRow dr = sender as DataGridRow;

            // If sender is not a DataGridRow, dr is null and the event is raised with a null
            // source.
            RoutedEventArgs eventArg = new RoutedEventArgs(DataGridRowClickEvent, dr);

            // The routed event is raised before the CLR handler runs, so routed handlers up the
            // tree see the click first.
            this.RaiseEvent(eventArg);

            // With no subscribers the routed event has still been raised; only the direct callback
            // is skipped.
            if (OnRowClickHandler == null) { return; }
            OnRowClickHandler(this, new DataGridRowEventArgs(dr));
        }

        /// <summary>
        /// 处理行按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Row_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        protected override void OnUnloadingRow(DataGridRowEventArgs e)
        {
            // Detaches the double-click handler so a row leaving the grid no longer raises
            // RowDoubleClick.
            e.Row.PreviewMouseDoubleClick -= Row_PreviewMouseDoubleClick;
            base.OnUnloadingRow(e);
        }
        void Row_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            RowDoubleClickRoutedEventArgs arg = new RowDoubleClickRoutedEventArgs(RowDoubleClickRoutedEvent, this);
            // The same args object is shared by the routed args and the CLR handler, so both see
            // the same row.
            var eventArg = new DataGridRowEventArgs(sender as DataGridRow);
            arg.DataGridRowEventArg = eventArg;
            this.RaiseEvent(arg);

            if (OnRowDoubleClickHandler == null) { return; }
            OnRowDoubleClickHandler(this, eventArg);
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            // The args are built only when someone is subscribed. They are passed straight to the
            // delegate, not routed.
            if (OnItemsSourceChangedHandler != null)
            {
                RoutedPropertyChangedEventArgs<IEnumerable> eventArgs = new RoutedPropertyChangedEventArgs<IEnumerable>(oldValue, newValue);
                eventArgs.RoutedEvent = ItemsSourceChangedEvent;
                eventArgs.Source = this;

                OnItemsSourceChangedHandler(eventArgs);
            }

            // Runs after base processing and notification, and whether or not anyone subscribed,
            // so the new source's columns get the sort marker.
            ResetSortOnItemsSourceChanged();
        }

        /// <summary>
        /// ItemsSource改变后排序
        /// </summary>
        void ResetSortOnItemsSourceChanged()
        {
            // Acts only when all three hold: the flag is set, SortMemberPath is non-empty and
            // SortMemberDirection is not null. For example, path "Name" with Descending and
            // columns whose paths are "Id" and "Name" sets the second column to Descending. Only
            // the first match changes, and the other columns' SortDirection is left as it was.
            if (isResetSortOnItemsSourceChanged)
            {
                if (!string.IsNullOrEmpty(this.SortMemberPath))
                {
                    if (SortMemberDirection.HasValue)
                    {
                        for (int i = 0; i < Columns.Count; i++)
                        {
                            if (Columns[i].SortMemberPath == this.SortMemberPath)
                            {
                                Columns[i].SortDirection = this.SortMemberDirection;
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Carries the double-clicked row's DataGridRowEventArgs alongside the routed-event data,
    /// because the event's source is the grid.
    /// </summary>
    public class RowDoubleClickRoutedEventArgs : RoutedEventArgs
    {
        public RowDoubleClickRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }

        /// <summary>
        /// Set by Row_PreviewMouseDoubleClick before raising; its Row is null if the sender was not
        /// a DataGridRow.
        /// </summary>
        public DataGridRowEventArgs DataGridRowEventArg { get; set; }
    }
}
