/*
 * Sets up the shredder view: the view model comes from the Unity container as data context, is
 * linked back to the view, and takes over the file list's key, mouse and click events.
 */
using Microsoft.Practices.Unity;
using Alvario.Infrastructure.Interfaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CleanMyPC.ViewModel;

namespace CleanMyPC.View
{
    public partial class ShredderView : UserControl, IMainView
    {
        private readonly IUnityContainer _container;

        public ShredderView(IUnityContainer container)
        {
            InitializeComponent();
            _container = container;
            DataContext = _container.Resolve<IShredderViewModel>();
            if (DataContext is IMainViewModel)
            {
                ((IMainViewModel)DataContext).ViewCore = this;
            }

            // The list's keys, right clicks and check boxes go to the view model's handlers.
            var viewModel = DataContext as ShredderViewModel;
            // These handlers belong to the concrete ShredderViewModel, so a model of any other
            // type leaves the list unwired.
            if (viewModel != null)
            {
                FileList.OnDeleteItemsInvoked += viewModel.CleanMyPCListView_OnDeleteItemsInvoked;
                FileList.OnMouseRightUpInvoked += viewModel.FileList_MouseRightUpInvoked;
                FileList.OnEnterItemInvoked += viewModel.CleanMyPCListView_OnEnterItemInvoked;
                FileList.OnSpaceItemInvoked += viewModel.CleanMyPCListView_OnSpaceItemInvoked;
                FileList.MouseRightButtonUp += viewModel.FileList_MouseRightButtonUp;
                // Added on the bubbling ButtonBase.Click route, so clicks on check boxes in any
                // row reach CheckBox_Checked, whether the box was checked or unchecked.
                FileList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(viewModel.CheckBox_Checked));
            }
        }
    }
}
