// Stand-in for VoxelBusters Native Plugins (NPBinding, NPSettings): the entry points to the device's billing, game services, sharing, notifications, utility and alert dialogs.
using System.Collections.Generic;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.UI;

public static class NPBinding
{
    public static Billing Billing { get; } = new Billing();
    public static GameServices GameServices { get; } = new GameServices();
    public static Sharing Sharing { get; } = new Sharing();
    public static NotificationService NotificationService { get; } = new NotificationService();
    public static Utility Utility { get; } = new Utility();
    public static NativeUI UI { get; } = new NativeUI();
}

public static class NPSettings
{
    public static BillingSettings Billing { get; } = new BillingSettings();
}

namespace VoxelBusters.NativePlugins
{
    // The store's product list; filled by the host from the shop data (not cleared on a new session).
    public class BillingSettings
    {
        public List<BillingProduct> Products = new List<BillingProduct>();
    }
}
