// Stands in for UnityEngine.Purchasing.Extension (Unity IAP): the purchasing module types.
namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }

    public abstract class AbstractPurchasingModule : IPurchasingModule
    {
    }
}
