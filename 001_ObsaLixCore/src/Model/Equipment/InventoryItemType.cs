/*
 * Default is 0 and Custom 1.
 */
namespace ObsaLix.Core.Model.Equipment
{
    public enum InventoryItemType
    {
        Default = 0,
        Custom
    }
}
