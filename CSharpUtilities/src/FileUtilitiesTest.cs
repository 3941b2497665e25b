/*
 * NUnit tests drive FileUtilities.SafeWriteText, SafeWriteXml and CopyAndMakeWriteable against
 * real files in the system temp folder. SetUp gives each test a fresh empty temp file and a
 * content string taken from the current time. TearDown clears the read-only flag before deleting
 * that file, then removes the fixed subdirectory file and folder used by one test. The tests cover
 * overwriting a file, creating a file or its missing folder, refusing a read-only target,
 * rejecting output that is not XML, and resolving bare file names against the current directory.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using NUnit.Framework;

namespace CSharpUtilities
{
	[TestFixture]
	public class FileUtilitiesTest
	{
		[SetUp]
		public void SetUp()
		{
			TempFile = Path.GetTempFileName();
			Content = DateTime.Now.ToString();
		}

		[TearDown]
		public void TearDown()
		{
			if(File.Exists(TempFile))
			{
				// TestSafeWriteLockedFileException leaves this file read-only, and File.Delete
				// would refuse it, so the attributes are reset first.
				File.SetAttributes(TempFile, FileAttributes.Normal);
				File.Delete(TempFile);
			}
			if(File.Exists(TempDirectoryFile))
			{
				File.Delete(TempDirectoryFile);
			}
			if(Directory.Exists(TempDirectory))
			{
				// Directory.Delete without recursion needs an empty folder, so the file inside is
				// deleted first.
				Directory.Delete(TempDirectory);
			}
		}

		private string TempFile { get; set; }
		private string Content { get; set; }
		private static string TempDirectory = Path.Combine(Path.GetTempPath(), "FileUtilitiesTest");
		/// <summary>
		/// TestSafeWriteToSubdirectoryFile needs this folder to be absent when it starts, and
		/// TearDown ensures that after every test.
		/// </summary>
		private static string TempDirectoryFile = Path.Combine(TempDirectory, "tmp0000.tmp");

		[Test]
		public void TestSafeWriteToWriteableFile()
		{
			Assert.IsTrue(File.Exists(TempFile));
			FileUtilities.SafeWriteText(TempFile, (StreamWriter writer) =>
				{
					writer.Write(Content);
				});
			Assert.IsTrue(File.Exists(TempFile));
			string readText = File.ReadAllText(TempFile);
			Assert.AreEqual(Content, readText);
		}

		[Test]
		public void TestSafeWriteToNewFile()
		{
			// With the file gone, SafeWrite takes its path for a missing file in an existing
			// folder.
			File.Delete(TempFile);
			Assert.IsFalse(File.Exists(TempFile));

			FileUtilities.SafeWriteText(TempFile, (StreamWriter writer) =>
				{
					writer.Write(Content);
				});

			Assert.IsTrue(File.Exists(TempFile));
			string readText = File.ReadAllText(TempFile);
			Assert.AreEqual(Content, readText);
		}

		[Test]
		public void TestSafeWriteToSubdirectoryFile()
		{
			Assert.IsFalse(Directory.Exists(TempDirectory));
			FileUtilities.SafeWriteText(TempDirectoryFile, (StreamWriter writer) =>
				{
					writer.Write(Content);
				});
			Assert.IsTrue(File.Exists(TempDirectoryFile));
			string readText = File.ReadAllText(TempDirectoryFile);
			Assert.AreEqual(Content, readText);
		}

		[Test]
		public void TestSafeWriteLockedFileException()
		{
			// The read-only flag alone makes SafeWrite refuse before it writes any temp file, so
			// the file is expected to stay empty afterwards.
			File.SetAttributes(TempFile, FileAttributes.ReadOnly);
			
			Assert.Throws<UnauthorizedAccessException>
				(
					delegate()
					{
						FileUtilities.SafeWriteText(TempFile, (StreamWriter writer) =>
						{
							writer.Write(Content);
						});
					}
				);

			string readText = File.ReadAllText(TempFile);
			Assert.AreEqual(string.Empty, readText);
		}

		[Test]
		public void TestSafeWriteXml()
		{
			XElement root = new XElement("Test");

			FileUtilities.SafeWriteXml(TempFile, (XmlWriter writer) =>
				{
					root.Save(writer);
				});

			Assert.IsTrue(File.Exists(TempFile));
			string readText = File.ReadAllText(TempFile);

			// The default settings write UTF-8 without a byte order mark and use CRLF line breaks,
			// so the text starts straight with the declaration.
			Assert.AreEqual("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Test />", readText);
		}

		[Test]
		public void TestSafeWriteXmlInvalidContentException()
		{
			File.WriteAllText(TempFile, Content);

			// Nothing written is no XML document: the write is refused and the file keeps its text.
			Assert.Throws<InvalidDataException>(() => FileUtilities.SafeWriteXml(TempFile, (XmlWriter writer) => { }));
			Assert.AreEqual(Content, File.ReadAllText(TempFile));
		}

		[Test]
		public void TestBareFileNameIsInCurrentDirectory()
		{
			string currentDirectory = Environment.CurrentDirectory;
			string copy = TempFile + ".copy";
			File.Delete(TempFile);
			// Changing the current directory makes the bare file name resolve to the temp file's
			// folder, and the finally block restores it even when an assertion fails.
			Environment.CurrentDirectory = Path.GetDirectoryName(TempFile);
			try
			{
				FileUtilities.SafeWriteText(Path.GetFileName(TempFile), (StreamWriter writer) => writer.Write(Content));
				Assert.AreEqual(Content, File.ReadAllText(TempFile));

				FileUtilities.CopyAndMakeWriteable(TempFile, Path.GetFileName(copy));
				Assert.AreEqual(Content, File.ReadAllText(copy));
			}
			finally
			{
				Environment.CurrentDirectory = currentDirectory;
				File.Delete(copy);
			}
		}

		[Test]
		public void TestCopyAndMakeWriteableFailureException()
		{
			// The destination's folder would be the source file itself, so the copy cannot be made.
			Assert.Throws<IOException>(() => FileUtilities.CopyAndMakeWriteable(TempFile, Path.Combine(TempFile, "copy.tmp")));
		}

		[Test]
		public void TestSafeWriteXmlToDesktop()
		{
			// This test writes into the user's real desktop folder, so that folder must exist and
			// be writable, and the test removes its own file.
			string tempFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "tmp0000.tmp");

			XElement root = new XElement("Test");
			FileUtilities.SafeWriteXml(tempFile, (XmlWriter writer) =>
				{
					root.Save(writer);
				});

			Assert.IsTrue(File.Exists(tempFile));
			string readText = File.ReadAllText(tempFile);
			Assert.AreEqual("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Test />", readText);

			File.Delete(tempFile);
			Assert.IsFalse(File.Exists(tempFile));
		}
	}
}
