using System;
using System.IO;

namespace Norrizo.Tools.Common
{
	/// <summary>
	/// FileWriter provides basic writing ability to files
	/// </summary>
	public class FileWriter : System.IDisposable
	{
		const int displayWidth=80;
		
		/// <summary>
		/// GetNewLine
		/// </summary>
		public string NewLine
		{
			get {return streamWriter.NewLine;}
		}
		
		/// <summary>
		/// Null after the default constructor until BeginWriting runs, and writing before that
		/// throws.
		/// </summary>
		private StreamWriter streamWriter;
		
		public int IndentLevel;
		protected bool debugMode=false;
	
		private string fileName;
		public string FileName{get{return fileName;}}

		/// <summary>
		/// Writing file constructor
		/// </summary>
		/// <param name="fileName"></param>
		public FileWriter(string fileName)
		{

			this.fileName  = fileName;
			streamWriter = System.IO.File.CreateText(fileName);
			// Output stays buffered until EndWriting or Dispose closes the writer.
			streamWriter.AutoFlush=false;
			IndentLevel=0;
		}


		/// <summary>
		///  Default constructor
		/// </summary>
		public FileWriter()
		{

		}
		

		/// <summary>
		/// Will write contents to current file 
		/// </summary>
		/// <param name="toWrite"></param>
		public void Write(string toWrite)
		{
			// Trailing whitespace is always dropped, and a null argument throws.
			streamWriter.Write(toWrite.TrimEnd());
		}
		
		/// <summary>
		/// Will write contents to current file keeping in mind a given indentation level
		/// </summary>
		/// <param name="toWrite"></param>
		public void WriteWithIndentation(string toWrite)
		{
			Write(getIndentation()+toWrite);
		}
		
		/// <summary>
		/// Write an empty line
		/// </summary>
		public void WriteLine()
		{
			streamWriter.WriteLine();
		}

		/// <summary>
		/// Will write to file keeping in mind a given indentation level
		/// </summary>
		/// <param name="toWrite"></param>
		public void WriteLine(string toWrite)
		{
			WriteLine(0, toWrite);
		}
		
		/// <summary>
		/// Will write to file while keeping in mind a given indentation level
		/// </summary>
		/// <param name="toWrite"></param>
		public void WriteLine(string toWrite, params string[] args)
		{
			// Literal braces in toWrite must be doubled for string.Format.
			WriteLine(0, string.Format(toWrite,args));
		}

		
		/// <summary>
		/// Will write to file while keeping in mind a given indentation level
		/// </summary>
		/// <param name="indent"></param>
		/// <param name="toWrite"></param>
		public void WriteLine(int indent, string toWrite)
		{
			// indent changes IndentLevel for all later lines, not just this one; pass a negative
			// value to outdent. A level below zero makes the padding throw.
			IndentLevel+=indent;
			streamWriter.WriteLine((getIndentation()+toWrite).TrimEnd());
		}

		/// <summary>
		/// Write a formated comment in a C# file
		/// 
		/// </summary>
		/// <param name="content">Comment text</param>
		public void WriteComment(string content, params string[] args)
		{
			WriteComment(string.Format(content,args));
		}

		/// <summary>
		/// Write a formated comment in a C# file
		/// 
		/// </summary>
		/// <param name="content">Comment text</param>
		public void WriteComment(string content)
		{
			// Null or blank content writes nothing.
			if (content!=null && content.Trim().Length>0)
			{
				string indent=getIndentation();
				string comment=indent+"/// <summary>"+Environment.NewLine;
				comment+=StringTools.FormatStringForComment(content, indent)+Environment.NewLine;
				comment+=indent+"/// </summary>";
				
				streamWriter.WriteLine(comment);
			}
		}
		public void WriteTagNotBrowsable()
		{
			WriteLine("[System.ComponentModel.Browsable(false)]");
		}
		
		public void WriteTagNotDebuggable()
		{
			WriteLine("[System.Diagnostics.DebuggerStepThrough()]");
		}
		
		/// <summary>
		/// Will create a new file for writing or cleanup and existing file
		/// </summary>
		/// <param name="fileName"></param>
		public void BeginWriting(string fileName)
		{

			this.fileName  = fileName;
			if(debugMode)
			{
				string displayedFileName=fileName;
				if(fileName.Length>displayWidth && fileName.Length>10)
				{
					// Keeps the first 6 characters, "~", and the last 72, so a 100-character name
					// becomes 6+1+72 = 79 characters, within displayWidth.
					displayedFileName=fileName.Substring(0,6)+"~"+fileName.Substring(6).Remove(0, fileName.Length-displayWidth+2);
				}
				Console.WriteLine(displayedFileName);
			}
			// CreateText overwrites an existing file.
			streamWriter = System.IO.File.CreateText(fileName);
			streamWriter.AutoFlush=false;
			IndentLevel=0;
		}

		/// <summary>
		/// Ends the current writing process
		/// </summary>
		public void EndWriting()
		{
			streamWriter.Close();
		}

		private string getIndentation()
		{
			return "".PadRight(IndentLevel,'\t');
		}
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		protected virtual void Dispose(bool disposing)
		{
			if (disposing) 
			{
				if(streamWriter!=null)
				{
					// Closing an already closed writer is harmless, so EndWriting followed by
					// Dispose is fine.
					streamWriter.Close();
					streamWriter.Dispose();
					streamWriter=null;
				}
			}
		}
	}
}
