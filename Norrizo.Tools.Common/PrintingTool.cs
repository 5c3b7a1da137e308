namespace Norrizo.Tools.Common {
	using System;
	using System.Collections.Generic;
	using System.Web;
	using System.IO;
	using System.Reflection;
	using System.Xml;
	using System.Xml.Schema;
	using Word = Microsoft.Office.Interop.Word;

	using Norrizo.Tools.Common.Properties;

	/// <summary>
	/// Wraps one Word instance started in the constructor; Dispose quits it without saving, so each
	/// instance should be disposed once its documents are written.
	/// </summary>
	public class PrintingTool : IDisposable {

		// The Word application represented as an object.
		private Word.ApplicationClass wordApplicationClass;

		private Word.Document document;

		/// <summary>
		/// Missing.Value fills every optional COM argument, so Word applies its own default for
		/// each.
		/// </summary>
		private object missing = Missing.Value;

		public PrintingTool() {
			try {
				// Creating the Word COM object fails when Word is not installed or not registered;
				// the failure is rethrown as an ApplicationException with a resource message and
				// the original as inner exception.
				wordApplicationClass = new Word.ApplicationClass();
			} catch (Exception controlledException) {
				throw new ApplicationException(Resources.PrintingWord2007MissingException, controlledException);
			}
		}

		/// <summary>
		/// Generate the xsd schema of an xml doc thanks to the class XmlSchemaInference
		/// </summary>
		/// <param name="sourceXmlDocumentPath">Path where is localized the xml document of which we want to generate
		/// the schema</param>
		/// <param name="targetXsdOutputPath">Path where the generated xsd document will be put</param>
		public void InferSchema(string sourceXmlDocumentPath, string targetXsdOutputPath) {
			XmlSchemaInference inference = new XmlSchemaInference();
			XmlSchemaSet schemaSet = new XmlSchemaSet();
			// Call the InferSchema method to infer an XML Schema.
			using(XmlTextReader reader = new XmlTextReader(sourceXmlDocumentPath))
				schemaSet = inference.InferSchema(reader);

			// Write out the inferred schemas with an XmlWriter.
			using(StreamWriter output = new StreamWriter(targetXsdOutputPath))
			using(XmlWriter writer = XmlWriter.Create(output)) {
				foreach(XmlSchema schema in schemaSet.Schemas()) {
					schema.Write(writer);
				}
				writer.Close();
			}
		}

		/// <summary>
		/// Populate a word document thanks to an xml doc
		/// the word document must be tagged with xml mapping
		/// </summary>
		/// <param name="sourceXmlPath">Path referencing the xml doc where are stored
		/// data you want to put into the document</param>
		/// <param name="wordTemplatePath">Path referencing the word document with
		/// xml tags that will receive the xmldoc data</param>
		/// <param name="targetPath">Path referencing where you want to save the document</param>
		public void PopulateWordTemplate(string sourceXmlPath, string wordTemplatePath, string targetPath) {
			//Open the file with XML Text Reader
			XmlTextReader reader = new XmlTextReader(sourceXmlPath);
			//Create a new XML Document
			XmlDocument sourceXml = new XmlDocument();
			//Read the file from the reader into the document
			reader.Read();
			// The reader was advanced once before Load; Load then continues from that position to
			// build the document.
			sourceXml.Load(reader);
			reader.Close();
			PopulateWordTemplate(sourceXml, wordTemplatePath, targetPath);
		}

		/// <summary>
		/// Populate a word document thanks to an xml doc
		/// the word document must be tagged with xml mapping
		/// </summary>
		/// <param name="sourceXml">xml doc where are stored
		/// data you want to put into the document</param>
		/// <param name="wordTemplatePath">Path referencing the word document with
		/// xml tags that will receive the xmldoc data</param>
		/// <param name="targetPath">Path referencing where you want to save the document</param>
		public void PopulateWordTemplate(XmlDocument sourceXml, string wordTemplatePath, string targetPath) {
			document = openDocument(wordTemplatePath);
			// Mapping starts at the first XML node of the body (Word collections are 1-based) and
			// the source root; a template with no mapped node fails here.
			fillChildNodes(document.XMLNodes[1], sourceXml.DocumentElement);

			//Retrieve Footer
			Word.XMLNodes nodesFooter = document.Sections[1].Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.XMLNodes;
			// Only the primary footer of the first section is filled, and only when it holds
			// mapped nodes.
			if(nodesFooter.Count > 0) {
				fillChildNodes(nodesFooter[1], sourceXml.DocumentElement);
			}

			object targetPathObj = targetPath;
			// The check is a plain case-sensitive suffix test, so "report.pdf" goes to PDF while
			// "report.PDF" is saved with Word's default format.
			if(targetPath.EndsWith("pdf")) {
				document.ExportAsFixedFormat(
						targetPath,
						Word.WdExportFormat.wdExportFormatPDF,
						false,
						Word.WdExportOptimizeFor.wdExportOptimizeForPrint,
						Word.WdExportRange.wdExportAllDocument,
						0, 0,
						Word.WdExportItem.wdExportDocumentContent,
						true,
						true,
						Word.WdExportCreateBookmarks.wdExportCreateNoBookmarks,
						true,
						true,
						true,
						ref missing);
				object pdfFormat = Word.WdSaveFormat.wdFormatPDF;
				document.SaveAs(ref targetPathObj,
						ref pdfFormat,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing);
			} else {
				document.SaveAs(ref targetPathObj,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing,
						ref missing);
			}
		}

		/// <summary>
		/// Open the specified document
		/// </summary>
		/// <param name="templateFullFileName">the full name of the word document</param>
		private Word.Document openDocument(string templateFullFileName) {
			// Reference to the document that will be populated

			Word.Document document = null;
			// Set various parameters when openning the document
			object fileName = templateFullFileName;

			// Passed in the ReadOnly position of Documents.Open, so the template file opens
			// read-only and the result must be saved to a new path.
			object isReadOnly = true; // opens the template read-only

			// A missing template raises an ApplicationException naming the path instead of a COM
			// error from Word.
			if(File.Exists(templateFullFileName)) {
				document = wordApplicationClass.Documents.Open(ref fileName,
								ref missing,
								ref isReadOnly,
								ref missing,
								ref missing,
								ref missing,
								ref missing,
								ref missing,
								ref missing,
								ref missing,
								ref missing,
								ref missing,
								ref missing,
								ref missing,
								ref missing,
								ref missing);
			} else {
				throw new ApplicationException(string.Format(Resources.PrintingFileNotFoundException, templateFullFileName));
			}
			return document;
		}

		/// <summary>
		///  Recursively fill child nodes of the target node with the value of the source node
		/// </summary>
		/// <param name="targetNode">XmlMappedTag of which you want to fill child nodes</param>
		/// <param name="sourceNode">Xml node that represent the corresponding node in the xml data</param>
		/// <return>return true when we decide that the tmpNode tag was used to fill its child element (so that we stop recursion)</return>
		private bool fillChildNodes(Word.XMLNode targetNode, XmlNode sourceNode) {
			bool stopRecursion;

			// A mapped node with children and no attribute is a plain container: each child tag is
			// matched by name to the first source child of the same name and filled recursively;
			// tags with no matching source element stay untouched.
			if(targetNode.HasChildNodes && targetNode.Attributes.Count == 0) {
				foreach(Word.XMLNode tmpNode in targetNode.ChildNodes) {
					stopRecursion = false;
					foreach(XmlNode tmpChild in sourceNode.ChildNodes) {
						if(tmpChild.Name == tmpNode.BaseName) {
							stopRecursion = fillChildNodes(tmpNode, tmpChild);
							break;
						}
					}
					// Once a child is filled as a "simple" row, the remaining sibling tags are
					// skipped, because fillRow has already filled every copy of the row inside the
					// table.
					if(stopRecursion) {
						break;
					}
				}
			} else if(targetNode.HasChildNodes && targetNode.Attributes.Count > 0) {
				// The first attribute of the tag decides the mode: "list" repeats the whole tagged
				// range, "simple" repeats a table row; any other value raises an
				// ArgumentException.
				if(targetNode.Attributes[1].Text == "list") {
					buildTable(targetNode, sourceNode);
				} else if(targetNode.Attributes[1].Text == "simple") {
					fillRow(targetNode, sourceNode);
					return true;
				} else {
					if(!string.IsNullOrEmpty(targetNode.Attributes[1].Text)) {
						throw new ArgumentException("Unknown xmlNode attribute: " + targetNode.Attributes[1].Text);
					} else {
						throw new ArgumentException("Unknown xmlNode attribute");
					}
				}
			} else {
				//S'il n'a pas de noeud fils c'est une donnée texte à remplir
				targetNode.Text = sourceNode.InnerText;
			}
			return false;
		}

		/// <summary>
		/// Build a new table and fill it with the data of the xml.
		/// </summary>
		/// <param name="targetNode">XmlMappedTag of the future table</param>
		/// <param name="sourceNode">Xml node containing the data to put into the table</param>
		private void buildTable(Word.XMLNode targetNode, XmlNode sourceNode) {
			// An empty source list leaves the single template copy unchanged in the document.
			if(sourceNode.ChildNodes.Count == 0) {
			} else {
				List<Word.XMLNode> listNodes = new List<Word.XMLNode>();
				object optional = Missing.Value;

				// The template range goes to the clipboard once and is pasted into each new node,
				// so the clipboard content is replaced while this runs.
				targetNode.Range.Copy();

				listNodes.Add(targetNode);
				//Make enough copies for the right number of times the tag is repeated
				for(int i = 1; i < sourceNode.ChildNodes.Count; i++) {

					Word.XMLNode newNode =
							targetNode.ParentNode.ChildNodes.Add(targetNode.BaseName, targetNode.NamespaceURI, ref optional);
					newNode.Range.Paste();
					listNodes.Add(newNode);
				}
				int nodeIndex = 0;
				//On remplit les noeuds selon l'ordre des fils ChildNodes.
				foreach(Word.XMLNode tmpNode in listNodes) {
					// The children are copied into a list before any Text is set, so changes to
					// the nodes do not affect the enumeration.
					List<Word.XMLNode> listChild = new List<Word.XMLNode>();
					foreach(Word.XMLNode tmpN in tmpNode.ChildNodes) {
						listChild.Add(tmpN);
					}
					foreach(Word.XMLNode tmpChild in listChild) {
						// The Nth tag copy takes the Nth source child, so the order of copies must
						// match the order of source elements.
						foreach(XmlNode tmp in sourceNode.ChildNodes[nodeIndex].ChildNodes) {
							if(tmp.Name == tmpChild.BaseName) {
								// A nested tag with attributes is filled as a row only when the
								// source has children; with no source children it stays as it is.
								if(tmpChild.HasChildNodes && tmpChild.Attributes.Count > 0 && tmp.HasChildNodes) {
									fillRow(tmpChild, tmp);
								} else if(!(tmpChild.HasChildNodes && tmpChild.Attributes.Count > 0)) {
									tmpChild.Text = tmp.InnerText;
								}
								break;
							}
						}
					}
					nodeIndex++;
				}
			}
		}

		/// <summary>
		/// Fill the row with the node data.
		/// </summary>
		/// <param name="targetNode">row to fill</param>
		/// <param name="sourceNode">Xml node containing the data to put into the table</param>
		private void fillRow(Word.XMLNode targetNode, XmlNode sourceNode) {
			try {
				//on copie le tableau selon le nombre de noeuds
				Word.Row targetRow = targetNode.Range.Rows[1];
				targetRow.Range.Copy();
				Word.Table tmpTable = (Word.Table)targetRow.Parent;
				// With N source children, the row is pasted N-1 more times so the table holds N
				// rows for this tag.
				for(int i = 1; i < sourceNode.ChildNodes.Count; i++) {
					targetRow.Range.Paste();
				}
				int nodeIndex = 0;

				foreach(Word.XMLNode tmpNode in tmpTable.Range.XMLNodes) {
					// Every tag in the table with the source element's name takes the next source
					// child in order; the loop stops after the last child so extra tags are not
					// indexed out of range, and a source element with no child fills no tag.
					if(tmpNode.BaseName == sourceNode.Name && sourceNode.HasChildNodes) {
						foreach(Word.XMLNode tmpChild in tmpNode.ChildNodes) {
							foreach(XmlNode tmp in sourceNode.ChildNodes[nodeIndex].ChildNodes) {
								if(tmp.Name == tmpChild.BaseName) {
									tmpChild.Text = tmp.InnerText;
									break;
								}
							}
						}
						if(nodeIndex == sourceNode.ChildNodes.Count - 1) {
							break;
						}
						nodeIndex++;
					}
				}

			} catch(Exception) {
				throw;
			}
		}

		/// <summary>
		/// Retreive the range pointing at the end of the range specified as a parameter
		/// </summary>		
		/// <param name="dataRange">The range you want to know the end</param>
		/// <return>A range that represents the end of the range in parameter</return>		
		private Word.Range getEndOfRange(Word.Range dataRange) {
			object startPosition = dataRange.End;
			object endPosition = dataRange.End;
			return document.Range(ref startPosition, ref endPosition);
		}

		public void Dispose() {
			// Word quits without saving, so any document not saved by PopulateWordTemplate is
			// discarded.
			object saveChanges = false; // do not save changes
			// close the MS Word application
			wordApplicationClass.Quit(ref saveChanges, ref missing, ref missing);
		}
	}
}
