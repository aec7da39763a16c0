/*
 * Declares an empty view class; the PropertyChanged weaver adds change notification to it.
 */
using PropertyChanged;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [AddINotifyPropertyChangedInterface]
    public class ClientProductPriceView
    {
    }
}
