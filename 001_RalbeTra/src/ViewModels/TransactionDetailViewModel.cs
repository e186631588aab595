/*
 * Holds the transaction passed to Prepare so the order details page can bind to it, and sets that
 * page's title.
 */
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.ViewModels
{
    public class TransactionDetailViewModel : ViewModelBase<Transaction>
    {
        public Transaction Transaction { get; set; }
        public override void Prepare(Transaction transaction)
        {
            Title = AppResources.OrderDetails;
            Transaction = transaction;
        }
    }
}
