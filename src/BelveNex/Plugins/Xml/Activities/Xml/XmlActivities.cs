/*
 * Empty types used as activity identities: Program.Run picks the runtime whose
 * ActivityRuntimeAttribute.Executes is named after the step plus "Activity", so renaming one of
 * these breaks the steps that use that name.
 */
namespace BelveNex.Plugins.Xml.Activities.Xml {
  // The activities that the host's steps name; each runtime declares the one it executes.
  public class CreateSessionActivity {
  }

  public class EndSessionActivity {
  }

  public class CreateNodeActivity {
  }

  public class DeleteNodeActivity {
  }

  public class EditNodeActivity {
  }

  public class ReadNodeActivity {
  }

  public class EvaluateXPathActivity {
  }

  public class ExportActivity {
  }

  public class ImportActivity {
  }

  public class ExtractNodeActivity {
  }

  public class NodeToDatasetActivity {
  }

  public class DatasetToXmlActivity {
  }

  public class SaveActivity {
  }

  public class SignActivity {
  }

  public class VerifyActivity {
  }

  public class TransformActivity {
  }

  public class ValidateActivity {
  }
}
