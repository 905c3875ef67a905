/*
 * Hosts the my computer screen: its view model comes from the Unity container as data context and
 * gets a back reference to the view, and the results tree's delete, Enter and right click events
 * are forwarded to the child cleaner held by the model's dashboard, which does the work.
 */
using Microsoft.Practices.Unity;
using Alvario.Infrastructure.Interfaces;
using System.Windows.Controls;
using CleanMyPC.Controls;
using CleanMyPC.MainControls;
using CleanMyPC.ViewModel;

namespace CleanMyPC.View
{
    public partial class MyComputerView : UserControl, IMainView
    {
        private readonly IUnityContainer _container;

        public MyComputerView(IUnityContainer container)
        {
            InitializeComponent();
            _container = container;
            DataContext = _container.Resolve<IMyComputerViewModel>();
            if (DataContext is IMainViewModel)
            {
                ((IMainViewModel)DataContext).ViewCore = this;
            }
        }

        /// <summary>
        /// The results tree's keys and menu are the junk cleaner's (check, remove, ignore list).
        /// </summary>
        private Cleaner Cleaner
        {
            // Read anew on every event, so each call reaches whatever cleaner the dashboard holds
            // at that moment.
            get { return ((MyComputerViewModel)DataContext).Dashboard.ChildCleaner; }
        }

        private void CleanersContentView_DeleteItemsInvoked(object sender, CleanMyPCTreeListView.DeleteEventArgs e)
        {
            // Sender and arguments pass through unchanged, so the cleaner sees the tree as the
            // event's source.
            Cleaner.CleanersContentView_DeleteItemsInvoked(sender, e);
        }

        private void CleanersContentView_EnterItemInvoked(CleanMyPCTreeListView treeView)
        {
            Cleaner.CleanersContentView_EnterItemInvoked(treeView);
        }

        private void CleanersContentView_MouseRightUpItemInvoked(object sender, CleanMyPCTreeListView.ItemMouseUpEventArgs e)
        {
            Cleaner.CleanersContentView_MouseRightUpItemInvoked(sender, e);
        }
    }
}
