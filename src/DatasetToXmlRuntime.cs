/*
 * Turns the first table of a named dataset variable into an XML string and stores it in a result
 * variable. ExecuteStep reads the dataset and result variable names from the binder. It builds a
 * document under a fixed root element, with one element per row and one child element per column.
 * It then adds a UTF-8 declaration and writes the document's InnerXml to the result variable. If
 * the dataset variable does not exist, the step raises an activity error instead.
 */
using System;
using System.Data;
using System.Xml;
using BelveNex.Plugins;
using BelveNex.Plugins.Runtime;
using BelveNex.Plugins.Runtime.Argument;
using BelveNex.Resources.Plugins.Xml;
using BelveNex.Plugins.Xml.Actions;
using BelveNex.Plugins.Xml.Activities.Xml;
using BelveNex.Plugins.Xml.Binders.Xml;
namespace BelveNex.Plugins.Xml.Runtime.Activities.Xml
{
    /// <summary>
    /// Runtime class of DatasetToXmlActivity, used to adapt DatasetToXmlBinder class
    /// </summary>
    [ActivityRuntime(Executes = typeof(DatasetToXmlActivity))]
    public class DatasetToXmlRuntime : ActivityRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            DatasetToXmlBinder config = args.Binder as DatasetToXmlBinder;
            string dataset = config.RDataset;
            string resultVar = config.RResultVariable;
            Progress = 30;
            Log(R.ActivityRunningXmlDatasetToXml, dataset, resultVar);

            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = xmlDoc.CreateElement("BelveNexDataset");
            Progress = 60;

            if (VariableExists(dataset))
            {
                // Only the first table is read, so any other tables in the dataset are ignored.
                // For a table with 2 rows and columns Id and Name, the root gets two row elements,
                // each with an Id child and a Name child.
                DataTable table = Runtime.Callback.GetDataset(dataset).Tables[0];
                foreach (DataRow row in table.Rows)
                {
                    // Each row element is named after the dataset variable, and each child after
                    // its column name.
                    XmlElement newNode = xmlDoc.CreateElement(dataset);

                    foreach (DataColumn col in table.Columns)
                    {
                        // Column names and the dataset name become element names, so a name that
                        // is not a valid XML name makes CreateElement throw.
                        XmlElement element = xmlDoc.CreateElement(col.ColumnName);
                        object value = row[col];
                        // Each cell becomes a text node, so characters such as < are escaped in
                        // the output rather than parsed as markup.
                        XmlText text = xmlDoc.CreateTextNode(ConvertResultObjectToString(value));
                        element.AppendChild(text);
                        newNode.AppendChild(element);
                    }

                    root.AppendChild(newNode);
                }

                // The root is attached only after every row is added, and only on this branch, so
                // a missing dataset leaves the result variable untouched.
                xmlDoc.AppendChild(root);
                XmlDeclaration decl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                // The declaration has to sit before the document element, and InnerXml then begins
                // with it in the stored string.
                xmlDoc.InsertBefore(decl, xmlDoc.DocumentElement);

                UpdateVariable(resultVar, xmlDoc.InnerXml);
            }
            else
            {
                throw new ActivityException(XmlErrors.DatasetNotExist, R.ErrorXmlDatasetNotExist_f, dataset);
            }
            Progress = 90;
        }
    }
}
