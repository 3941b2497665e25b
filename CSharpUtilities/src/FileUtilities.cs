using System;
using System.IO;
using System.Text;
using System.Xml;

namespace CSharpUtilities
{
	/// <summary>
	/// Static helpers for copying files and replacing files through a temporary file so a failed
	/// write leaves the target untouched.
	/// </summary>
	public abstract class FileUtilities
	{
		public static XmlWriterSettings XmlWriterSettings { get; private set; }

		static FileUtilities()
		{
			// Shared defaults: indented output, one attribute per line and UTF-8 with no byte
			// order mark. Also used as the text encoding by SafeWriteText.
			XmlWriterSettings = new XmlWriterSettings();
			XmlWriterSettings.Indent = true;
			XmlWriterSettings.NewLineOnAttributes = true;
			XmlWriterSettings.Encoding = new UTF8Encoding(false);
			XmlWriterSettings.NewLineChars = "\r\n";
		}

		/// <summary>
		/// Copies a file, creating the destination directory and clearing read-only on the copy.
		/// Failures after the existence check are passed on to the caller.
		/// </summary>
		public static void CopyAndMakeWriteable(string sourcePath, string destinationPath)
		{
			if(!File.Exists(sourcePath))
			{
				throw new InvalidOperationException("Source file doesn't exist.");
			}

			// Make sure that the destination directory
			// exists.
			try
			{
				// Overwrites an existing destination file.
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(destinationPath)));
				File.Copy(sourcePath, destinationPath, true);
				FileAttributes destAttributes = File.GetAttributes(destinationPath);

				// Unset read-only.
				destAttributes &= ~FileAttributes.ReadOnly;

				File.SetAttributes(destinationPath, destAttributes);
			}
			catch(Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Writes into destination file in a safe manner.
		/// This method uses a temporary file to write the content and then
		/// replaces the destination file with it.
		/// Careful, if destination file is not writable, the method does not
		/// write any temporary file (to avoid messes up in return status).
		/// </summary>
		/// <param name="destinationPath">Destination file path</param>
		/// <param name="write">The content write method</param>
		public static void SafeWrite(string destinationPath, WriteMethod write)
		{
			SafeWrite(destinationPath, write, null);
		}

		/// <summary>
		/// Writes into destination file in a safe manner.
		/// This method uses a temporary file to write the content and then
		/// replaces the destination file with it.
		/// Careful, if destination file is not writable, the method does not
		/// write any temporary file (to avoid messes up in return status).
		/// The validation method is executed after the content was written
		/// to the temporary file. If there is no validation method or if
		/// validation is successful, the move the content of the temporary file
		/// into the destination file.
		/// </summary>
		/// <param name="destinationPath">Destination file path</param>
		/// <param name="write">The content write method</param>
		/// <param name="validate">The validation method of the content written in the temporary file</param>
		public static void SafeWrite(string destinationPath, WriteMethod write, ValidateMethod validate)
		{
			// Checks writability before any temp file is made, then writes to a temp file,
			// optionally validates it, and only then replaces the destination.
			// A bare file name lies in the current directory.
			string destinationDirectoryPath = Path.GetDirectoryName(Path.GetFullPath(destinationPath));

			bool check = true;
			if(File.Exists(destinationPath))
			{
				// Check to see if the file can be opened to write
				bool fileIsWritable = false;
				try
				{
					// Opening with FileMode.Open proves the file is not locked or denied; the file
					// itself is not changed.
					using(FileStream stream = new FileStream(destinationPath, FileMode.Open))
					{
						fileIsWritable = stream.CanWrite;
					}
				}
				catch(Exception e)
				{
					Console.WriteLine(e.Message);
				}

				// Check to see if the file attributes are okay
				bool hasLegalAttributes = 0 == (IllegalFileWriteAttributes & File.GetAttributes(destinationPath));

				check = fileIsWritable && hasLegalAttributes;
			}
			else if(Directory.Exists(destinationDirectoryPath))
			{
				// Check to see if we can create files in that directory
				bool fileIsWritable = false;
				try
				{
					// Creating and then deleting a probe file is the only reliable test of create
					// rights in the directory.
					using(FileStream stream = File.Create(destinationPath))
					{
						fileIsWritable = stream.CanWrite;
					}
				}
				catch(Exception e)
				{
					Console.WriteLine(e.Message);
				}
				try
				{
					// Delete temporary file
					File.Delete(destinationPath);
				}
				catch(Exception) { }

				// Check to see if the directory attributes are okay
				bool hasLegalAttributes = 0 == (IllegalDirectoryWriteAttributes & File.GetAttributes(destinationDirectoryPath));

				check = fileIsWritable && hasLegalAttributes;
			}
			else
			{
				bool fileIsCreatable = false;
				try
				{
					// Creates the missing directory tree here, so the directory exists even if the
					// write later fails.
					Directory.CreateDirectory(destinationDirectoryPath);
					fileIsCreatable = true;
				}
				catch(Exception e)
				{
					Console.WriteLine(e.Message);
				}
				bool hasLegalAttributes = 0 == (IllegalDirectoryWriteAttributes & File.GetAttributes(destinationDirectoryPath));
				check = fileIsCreatable && hasLegalAttributes;
			}

			if(!check)
			{
				throw new UnauthorizedAccessException(string.Format("Cannot write to path '{0}'", destinationPath));
			}

			// The temp file sits in the system temp folder, so the final Move may cross volumes
			// and become a copy plus delete.
			string tempFileName = Path.GetTempFileName();
			try
			{
				using(FileStream stream = File.Create(tempFileName))
				{
					write(stream);
					stream.Close();
				}
			}
			catch(Exception)
			{
				File.Delete(tempFileName);
				throw;
			}

			// If the temp file can't be validated, delete the file and report it.
			if(validate != null && !validate(tempFileName, destinationPath))
			{
				// Cleanup the file.
				try
				{
					File.Delete(tempFileName);
				}
				catch(Exception)
				{
				}
				throw new InvalidDataException(string.Format("The content written for '{0}' is not valid", destinationPath));
			}

			// The temp file is first moved beside the destination, which stays untouched if that
			// move fails; File.Replace then swaps it in within the one folder.
			string movedFileName = Path.Combine(destinationDirectoryPath, Path.GetRandomFileName());
			File.Move(tempFileName, movedFileName);
			if(File.Exists(destinationPath))
			{
				File.Replace(movedFileName, destinationPath, null);
			}
			else
			{
				File.Move(movedFileName, destinationPath);
			}
		}

		public static void SafeWriteXml(string destinationPath, XmlWriteMethod write)
		{
			SafeWriteXml(destinationPath, write, XmlWriterSettings);
		}

		/// <summary>
		/// The XML is reparsed from the temp file, and malformed output never replaces the
		/// destination: InvalidDataException is thrown instead.
		/// </summary>
		public static void SafeWriteXml(string destinationPath, XmlWriteMethod write, XmlWriterSettings settings)
		{
			WriteMethod safeWrite = new WriteMethod((Stream output) =>
			{
				using(XmlWriter writer = XmlWriter.Create(output, settings))
				{
					write(writer);
					writer.Close();
					// Closing the output is harmless because SafeWrite's using block tolerates a
					// second close.
					output.Close();
				}
			});

			ValidateMethod validate = new ValidateMethod((tempFileName, detinationFileName) =>
			{
				try
				{
					System.Xml.Linq.XDocument.Load(tempFileName);
				}
				catch(Exception e)
				{
					Console.WriteLine(e.Message);
					return false;
				}
				return true;
			});

			SafeWrite(destinationPath, safeWrite, validate);
		}

		public static void SafeWriteText(string destinationPath, TextWriteMethod write)
		{
			WriteMethod safeWrite = new WriteMethod((Stream output) =>
			{
				using(StreamWriter writer = new StreamWriter(output, XmlWriterSettings.Encoding))
				{
					write(writer);
					writer.Close();
				}
			});

			SafeWrite(destinationPath, safeWrite);
		}

		private static readonly FileAttributes IllegalDirectoryWriteAttributes = FileAttributes.System | FileAttributes.Offline;
		private static readonly FileAttributes IllegalFileWriteAttributes = FileAttributes.ReadOnly | FileAttributes.System | FileAttributes.Directory | FileAttributes.Offline;
	}
}
