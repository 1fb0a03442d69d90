/*
 * Tests run the createvcfg program end to end by invoking its assembly entry point with argument
 * arrays. They capture what it prints and check the list files it writes into fresh temporary
 * folders. A helper builds a resource folder holding five valid names plus one text file, which
 * lets the tests confirm that only the valid names are split across numbered lists. The last test
 * exercises StringArrayReader on its own.
 */
using System;
using System.IO;
using System.Linq;
using createvcfg;
using Xunit;

namespace createvcfg.Tests
{
    // One class, so the tests that swap Console's output never run beside each other.
    public class ProgramTests
    {
        /// <summary>
        /// The names every build test expects back; they are already sorted, so sorted output can
        /// be compared to them directly.
        /// </summary>
        static readonly string[] validNames = { "a.fon", "b.msg", "c.pal", "d.scr", "e.voc" };

        static string Run(params string[] args)
        {
            var output = new StringWriter();
            var original = Console.Out;
            Console.SetOut(output);
            // Console.Out is restored in finally, so a throwing entry point cannot leave later
            // tests writing into this capture writer.
            try
            {
                // Reaching Main through the assembly that holds StringArrayReader runs the real
                // program; args is wrapped in an object array so it arrives as the single string[]
                // parameter.
                typeof(StringArrayReader).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(original);
            }
            return output.ToString();
        }

        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        static string ResourceDir()
        {
            string dir = NewDir();
            // notes.txt is the extra file that the build must leave out of every list.
            foreach (var name in validNames.Append("notes.txt"))
                File.WriteAllText(Path.Combine(dir, name), "");
            return dir;
        }

        static string[] Lines(string outDir, string list) => File.ReadAllLines(Path.Combine(outDir, list));

        [Fact]
        public void BuildSplitsValidNamesIntoLists()
        {
            string outDir = NewDir();
            string printed = Run("--build", ResourceDir(), outDir, "3");
            string[] lists = { "0.txt", "1.txt", "2.txt" };

            Assert.Equal(lists, Directory.GetFiles(outDir).Select(Path.GetFileName).OrderBy(n => n));
            // Five names spread over three lists are expected as 2, 2, 1, so earlier lists take
            // the extra names.
            Assert.Equal(new[] { 2, 2, 1 }, lists.Select(l => Lines(outDir, l).Length));
            var written = lists.SelectMany(l => Lines(outDir, l)).OrderBy(n => n);
            Assert.Equal(validNames, written);
            Assert.Equal($"3 Files written to {outDir}", printed.Trim());
        }

        [Fact]
        public void CountsOfOneAndTwoWriteThatManyListsAndNoCountWritesNothing()
        {
            string inDir = ResourceDir();
            string one = NewDir();
            Run("--build", inDir, one, "1");
            Assert.Equal(new[] { "0.txt" }, Directory.GetFiles(one).Select(Path.GetFileName));
            Assert.Equal(validNames, Lines(one, "0.txt").OrderBy(n => n));

            string two = NewDir();
            // With a count of 2, all five names land in 0.txt and 1.txt is created empty.
            Assert.Equal($"2 Files written to {two}", Run("--build", inDir, two, "2").Trim());
            Assert.Equal(validNames, Lines(two, "0.txt").OrderBy(n => n));
            Assert.Empty(Lines(two, "1.txt"));

            string none = NewDir();
            // With no count, nothing is printed and no file is written.
            Assert.Equal("", Run("--build", inDir, none));
            Assert.Empty(Directory.GetFiles(none));
        }

        [Fact]
        public void BuildWithoutBothFoldersPrintsUsage()
        {
            string printed = Run("--build", NewDir());
            Assert.StartsWith("Use: createvcfg --build", printed);
            Assert.Contains("creatvcfg --build .\\out .\\vcfg 14", printed);
        }

        [Fact]
        public void UnknownCommandIsReported()
        {
            Assert.Equal("Invalid command line argument foo.", Run("foo").Trim());
        }

        [Fact]
        public void MissingFoldersAreReportedAndNothingIsWritten()
        {
            string missing = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string outDir = NewDir();
            // A missing resource folder is reported before anything is written to the output
            // folder.
            Assert.Equal($"Resource directory {missing} invalid !", Run("--build", missing, outDir, "2").Trim());
            Assert.Empty(Directory.GetFiles(outDir));

            string inDir = ResourceDir();
            // A missing output folder is reported rather than created.
            Assert.Equal($"vcfg directory {missing} invalid !", Run("--build", inDir, missing, "2").Trim());
            Assert.False(Directory.Exists(missing));
        }

        [Fact]
        public void ReaderHandsOutConsecutiveSlicesAndStopsAtTheEnd()
        {
            var reader = new StringArrayReader(new[] { "a", "b", "c" });
            Assert.Equal(new[] { "a", "b" }, reader.ReadValues(2));
            Assert.Equal(new[] { "c" }, reader.ReadValues(2));
            // A read that asks for more than remains returns just the remainder and leaves the
            // reader at its end.
            Assert.Equal(reader.Length, reader.Position);
            Assert.Equal(0, reader.Remaining);
        }
    }
}
