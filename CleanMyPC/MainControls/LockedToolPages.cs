namespace CleanMyPC.MainControls
{
    // The older UI's tool pages that an unactivated copy may not enter from the left menu
    // (LeftMenuList keeps the Right key from moving focus into them). This UI has its own screens
    // for these tools, so no page of it is one of these.

    public class PrivacyKeeper : CleanMyPCItemsControl
    {
    }

    public class QuickEraseView : CleanMyPCItemsControl
    {
    }

    public class AutorunServices : CleanMyPCItemsControl
    {
    }

    public class ExtensionManager : CleanMyPCItemsControl
    {
    }

    public class RegistryManager : CleanMyPCItemsControl
    {
    }

    public class UninstallManager : CleanMyPCItemsControl
    {
    }
}
