// Stand-in of the BelveNex host's plug-in SDK: the runtimes and the host object that keeps the
// variables, datasets, sessions and log of a running task.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using BelveNex.Plugins.Runtime.Argument;
using BelveNex.Plugins.Types;

namespace BelveNex.Plugins.Runtime {
  public class Host {
    public Dictionary<string, string> Variables { get; } = new Dictionary<string, string>();
    public Dictionary<string, DataSet> Datasets { get; } = new Dictionary<string, DataSet>();
    public Dictionary<string, object> Sessions { get; } = new Dictionary<string, object>();
    public List<string> Log { get; } = new List<string>();

    public DataSet GetDataset(string name) {
      return Datasets[name];
    }
  }

  public class AmRuntime {
    public Host Callback { get; set; }
  }

  public class ActivityRuntimeAttribute : Attribute {
    public Type Executes { get; set; }
  }

  public class ExecuteArgs {
    public object Binder { get; set; }
    public ArgumentCollection Parameters { get; set; } = new ArgumentCollection();
  }

  public abstract class ActivityRuntime {
    public AmRuntime Runtime { get; set; }
    public int Progress { get; set; }

    Host Host => Runtime.Callback;

    public void Execute(ExecuteArgs args) {
      Progress = 0;
      ExecuteStep(args);
      Progress = 100;
    }

    protected abstract void ExecuteStep(ExecuteArgs args);

    protected void Log(string format, params object[] args) {
      Host.Log.Add(String.Format(format, args));
    }

    protected object GetSession(string name) {
      if (!Host.Sessions.TryGetValue(name, out object session))
        throw new BelveNexException("No session is named '" + name + "'.");
      return session;
    }

    protected void AddSession(string name, object session, bool replace) {
      Host.Sessions[name] = session;
    }

    protected void RemoveSession(string name) {
      Host.Sessions.Remove(name);
    }

    protected void UpdateVariable(string name, string value) {
      Host.Variables[name] = value;
    }

    protected void CreateDataset(string name, DataSet dataset) {
      Host.Datasets[name] = dataset;
    }

    protected bool VariableExists(string name) {
      return Host.Variables.ContainsKey(name) || Host.Datasets.ContainsKey(name);
    }

    public string ExpandBelveNexString(string text) {
      if (text == null)
        return null;
      return Regex.Replace(text, "%([^%]+)%", m => Host.Variables.TryGetValue(m.Groups[1].Value, out string value) ? value : m.Value);
    }

    protected string ConvertResultObjectToString(object value) {
      return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
  }
}
