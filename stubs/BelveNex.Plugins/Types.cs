// Stand-in of the BelveNex host's plug-in SDK: the dataset type that the host stores.
namespace BelveNex.Plugins.Types {
  public class DataSet : System.Data.DataSet {
  }
}
