namespace Founder.Year_2021_Rep.CustomControl
{
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// TreeView扩展类 修复原有的一些bug和缺点
    /// </summary>
    public class TreeViewExtend : TreeView
    {
        /// <summary>
        /// Gives TreeView a writable selection, since the built-in SelectedItem is read-only.
        /// </summary>
        public static readonly DependencyProperty SelectedItemExtendProperty =
            DependencyProperty.Register("SelectedItemExtend", typeof(object), typeof(TreeViewExtend), new UIPropertyMetadata(null, OnSelectedItemExtendChanged));

        /// <summary>
        /// 初始化 <see cref="TreeViewExtend"/> 类的新实例。
        /// </summary>
        public TreeViewExtend()
        {
            // User selections flow back through the CLR setter, so the search below also runs for
            // them and re-selects the item that is already selected.
            this.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(TreeViewExtend_SelectedItemChanged);
        }

        #region 包含的操作

        /// <summary>
        /// Called when [selected item extend changed].
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The instance containing the event data.</param>
        private static void OnSelectedItemExtendChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TreeViewExtend obj = (TreeViewExtend)d;
            obj.SetSelectedItemExtend(obj, e.NewValue);
        }

        /// <summary>
        /// Treeview的选中项发生变化的时候
        /// </summary>
        /// <param name="sender">
        /// 事件处理程序
        /// </param>
        /// <param name="e">
        /// 新的事件数据
        /// </param>
        private void TreeViewExtend_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.SelectedItemExtend = e.NewValue;
        }

        /// <summary>
        /// TreeView的数据源发生变化的时候
        /// </summary>
        /// <param name="oldValue">
        /// 旧数据
        /// </param>
        /// <param name="newValue">
        /// 新数据
        /// </param>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
        }

        /// <summary>
        /// 在Treeview被渲染的时候
        /// 添加自定义的修复方法
        /// </summary>
        /// <param name="drawingContext">
        /// 画图内容
        /// </param>
        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            // Every render expands all branches again, so a collapse by the user can be undone on
            // the next render.
            base.OnRender(drawingContext);
            this.ExpandAll(this);
        }

        #endregion

        /// <summary>
        /// TreeView的选中项（包含了选中项的改变）
        /// </summary>
        public object SelectedItemExtend
        {
            get
            {
                return this.GetValue(SelectedItemExtendProperty);
            }

            // 设置选中的项，同时设置SelectedItemChanged事件
            set
            {
                // Bindings and styles write through SetValue directly and reach the search through
                // the change callback; a set from code searches here again, even for an unchanged value.
                this.SetValue(SelectedItemExtendProperty, value);
                SetSelectedItemExtend(this, value);
            }
        }

        #region 操作函数

        /// <summary>
        /// 设置选中项的方法
        /// </summary>
        /// <param name="targetItemContainer">
        /// 目标容器
        /// </param>
        /// <param name="selectedItem">
        /// 选中项
        /// </param>
        private void SetSelectedItemExtend(ItemsControl targetItemContainer, object selectedItem)
        {
            if (targetItemContainer == null)
            {
                return;
            }

            if (targetItemContainer.Items == null)
            {
                return;
            }

            if (targetItemContainer.ItemContainerGenerator.Status !=
                System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                // Forces container generation so ContainerFromItem can return containers; items
                // whose containers are still not realized are skipped.
                targetItemContainer.UpdateLayout();
            }

            for (int i = 0, count = targetItemContainer.Items.Count; i < count; i++)
            {
                TreeViewItem item = targetItemContainer.ItemContainerGenerator.ContainerFromItem(
                    targetItemContainer.Items[i])as TreeViewItem;
                if (item != null)
                {
                    // Matches by reference only; an equal but separate object is never selected.
                    if (targetItemContainer.Items[i] == selectedItem)
                    {
                        #region 找到并设置IsSelected属性为True
                        //目标Item
                        item.IsSelected = true;
                        // This ends only the current level. Outer levels keep looping over their
                        // remaining items.
                        return;
                        #endregion
                    }
                    else if (item.HasItems)
                    {
                        #region 目标Item的所有子集合进行查找
                        //目标Item.Items
                        SetSelectedItemExtend(item, selectedItem);
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// 扩展全部
        /// </summary>
        /// <param name="targetItemContainer">
        /// 扩展目标
        /// </param>
        private void ExpandAll(ItemsControl targetItemContainer)
        {
            if (targetItemContainer == null)
            {
                return;
            }

            if (targetItemContainer.Items == null)
            {
                return;
            }

            if (targetItemContainer.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                targetItemContainer.UpdateLayout();//  Generate Container First ～!
            }

            for (int i = 0, count = targetItemContainer.Items.Count; i < count; i++)
            {
                TreeViewItem item = targetItemContainer.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                if (item != null)
                {
                    if (item.HasItems)
                    {
                        #region 找到并设置IsExpanded属性为True
                        // Expanding before recursing lets the nested UpdateLayout generate the
                        // child containers.
                        item.IsExpanded = true;
                        ExpandAll(item);
                        #endregion
                    }
                }
            }
        }
        #endregion
    }
}
