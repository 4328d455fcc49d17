// Stand-in of the BelveNex host's plug-in SDK: the plug-in attribute and the host's exceptions.
using System;

namespace BelveNex.Plugins {
  public class PluginAttribute : Attribute {
    public Type DefinedBy { get; set; }
  }

  public class BelveNexException : Exception {
    public BelveNexException(string message) : base(message) {
    }
  }

  public class ActivityException : BelveNexException {
    public int Code { get; }

    public ActivityException(int code, string format, params object[] args) : base(String.Format(format, args)) {
      Code = code;
    }
  }
}
