// Stand-in of the BelveNex host's plug-in SDK: the step's parameters as the host hands them in.
using System.Collections.Generic;

namespace BelveNex.Plugins.Runtime.Argument {
  public class ArgumentCollection : Dictionary<string, string> {
  }
}
