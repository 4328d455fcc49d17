/*
 * Runs the XML task file named by the first argument. Run maps each child element of the task's
 * root to an activity runtime and a binder found by reflection in the plug-in's assembly, fills
 * the binder from the element and executes the steps in order. All steps share one
 * XmlPluginRuntime whose Callback is the host. Main then prints what the host collected.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using BelveNex.Plugins;
using BelveNex.Plugins.Runtime;
using BelveNex.Plugins.Xml.Runtime;

namespace XmlTask {
  /// <summary>
  /// The host's part: runs a task file of steps through XmlPluginRuntime and the plug-in's
  /// runtimes, then prints the log, the variables and the datasets.
  /// </summary>
  public static class Program {
    public static int Main(string[] args) {
      var host = new Host();
      try {
        Run(host, XDocument.Load(args[0]).Root);
      } catch (Exception e) {
        // The log comes before the error, so the messages of the steps that ran come first; a
        // failing step stops all later ones.
        host.Log.ForEach(Console.WriteLine);
        // Only ActivityException carries a code; for any other exception the null code
        // concatenates as an empty string, giving "Error : message".
        Console.WriteLine("Error " + (e as ActivityException)?.Code + ": " + e.Message);
        return 1;
      }
      host.Log.ForEach(Console.WriteLine);
      foreach (var variable in host.Variables)
        Console.WriteLine(variable.Key + " = " + variable.Value);
      foreach (var dataset in host.Datasets) {
        DataTable table = dataset.Value.Tables[0];
        Console.WriteLine("dataset " + dataset.Key + ": " + String.Join(" | ", table.Columns.Cast<DataColumn>()));
        foreach (DataRow row in table.Rows)
          Console.WriteLine("  " + String.Join(" | ", row.ItemArray));
      }
      return 0;
    }

    /// <summary>
    /// Each child of the task is a step: the runtime of the activity it names, with the binder of
    /// the same name set from its attributes and its children's collection items.
    /// </summary>
    public static void Run(Host host, XElement task) {
      var plugin = new XmlPluginRuntime { Callback = host };
      Type[] types = typeof(XmlPluginRuntime).Assembly.GetTypes();
      foreach (XElement step in task.Elements()) {
        string name = step.Name.LocalName;
        // A runtime is found by the activity it executes: step CreateNode matches the type whose
        // ActivityRuntimeAttribute.Executes is named CreateNodeActivity.
        Type runtimeType = types.FirstOrDefault(t => t.GetCustomAttribute<ActivityRuntimeAttribute>()?.Executes.Name == name + "Activity")
          ?? throw new ArgumentException("No activity is named '" + name + "'.");
        var runtime = (ActivityRuntime)Activator.CreateInstance(runtimeType);
        runtime.Runtime = plugin;
        object binder = Activator.CreateInstance(types.First(t => t.Name == name + "Binder"));
        Set(binder, step, runtime);
        // Each child element adds one item to the binder's list property of the child's name:
        // <AttributeCollection Name="id" Value="7"/> becomes a NameValueData in
        // AttributeCollection.
        foreach (XElement child in step.Elements()) {
          var collection = (IList)Property(binder, child.Name.LocalName).GetValue(binder);
          object item = Activator.CreateInstance(collection.GetType().GetGenericArguments()[0]);
          Set(item, child, runtime);
          collection.Add(item);
        }
        runtime.Execute(new ExecuteArgs { Binder = binder });
      }
    }

    static void Set(object target, XElement element, ActivityRuntime runtime) {
      foreach (XAttribute attribute in element.Attributes()) {
        PropertyInfo property = Property(target, attribute.Name.LocalName);
        string value = runtime.ExpandBelveNexString(attribute.Value);
        Type type = property.PropertyType;
        // Enum.Parse is case-sensitive, so XmlDocFrom="Text" works but "text" throws; other types
        // go through Convert.ChangeType, so "true" becomes a bool.
        property.SetValue(target, type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type));
      }
    }

    static PropertyInfo Property(object target, string name) {
      // GetProperty matches the exact, case-sensitive name, so each attribute must be spelled as
      // its binder property.
      return target.GetType().GetProperty(name) ?? throw new ArgumentException(target.GetType().Name + " has no setting '" + name + "'.");
    }
  }
}
