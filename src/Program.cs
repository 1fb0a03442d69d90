/*
 * Scans a resource directory for files whose extension is in a fixed list, splits the matching
 * paths into consecutive groups with StringArrayReader, and writes each group's bare file names,
 * one per line, to numbered text files (0.txt, 1.txt and so on) in the output directory. Only the
 * --build command is handled; any other first argument prints an error, and no arguments does
 * nothing. The group count comes from the optional fourth argument, and without a nonzero count
 * and at least one matching file nothing is written.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace createvcfg
{
    class Program
    {
        /// <summary>
        /// Lowercase extensions without the dot; isValidExt compares exactly against the lowered
        /// input, so new entries must also be lowercase.
        /// </summary>
        static string[] validExtentions = { "fon", "msg", "pal", "p56", "scr", "hep", "v56", "voc" };
        static void Main(string[] args)
        {
            if(args.Length!=0)
            {
                switch(args[0].ToLower())
                {
                    case "--build":
                        if(args.Length<3)
                        {
                            Console.WriteLine("Use: createvcfg --build [Location of Resources]inDir [Location to Pack Files]outDir [optional] #ofFiles");
                            Console.WriteLine("creatvcfg --build .\\out .\\vcfg 14");
                        }
                        else
                        {
                            string inDir = args[1];
                            string outDir = args[2];
                            int numVCFG = 0;
                            if(!Directory.Exists(inDir))
                            {
                                Console.WriteLine("Resource directory {0} invalid !", inDir);
                                return;
                            }
                            if (!Directory.Exists(outDir))
                            {
                                Console.WriteLine("vcfg directory {0} invalid !", outDir);
                                return;
                            }
                            // A missing or unparsable count leaves numVCFG at 0, which skips the
                            // whole writing block below.
                            if (args.Length==4)
                            {
                                Int32.TryParse(args[3], out numVCFG);
                            }
                            // Only the top level of inDir is scanned; subdirectories are not
                            // searched.
                            var files = Directory.GetFiles(inDir,"*.*");
                            List<string> validFiles = new List<string>();
                            for (int i = 0; i < files.Length; i++)
                            {
                                string fileName = Path.GetFileName(files[i]);
                                // Comparison ignores case and takes the text after the last dot;
                                // a name without a dot is checked as a whole.
                                string ext = fileName.Split('.').Last().ToLower();
                                if (isValidExt(ext))
                                    validFiles.Add(files[i]);
                            }
                            StringArrayReader sar = new StringArrayReader(validFiles.ToArray());
                            if(numVCFG!=0 && validFiles.Count!=0)
                            {
                                List<string[]> vcfgFiles = new List<string[]>();
                                // A requested count N becomes N-1 equal groups plus one group for
                                // whatever is left, so N files are written. Example: 30 files and
                                // N=4 give three groups of 30/3=10 and a last group of the 0
                                // remaining, written as an empty 3.txt.
                                numVCFG--;
                                // N=1 puts every matching file in a single group.
                                if (numVCFG == 0)
                                {
                                    vcfgFiles.Add(validFiles.ToArray());
                                }
                                else
                                {
                                    // Integer division: 31 files over 3 groups gives 10 per group,
                                    // and the extra file lands in the last group.
                                    int fPerFile = validFiles.Count / numVCFG;
                                    for (int i = 0; i < numVCFG; i++)
                                    {
                                        vcfgFiles.Add(sar.ReadValues(fPerFile));
                                    }
                                    vcfgFiles.Add(sar.ReadValues((int)sar.Remaining));
                                }
                                // ctr counts only files actually written; a failed write prints
                                // its message and the loop moves on to the next group.
                                int ctr = 0;
                                for (int i = 0; i < vcfgFiles.Count; i++)
                                {
                                    StringBuilder sb = new StringBuilder();
                                    foreach(var a in vcfgFiles[i])
                                    {
                                        string fileName = Path.GetFileName(a);
                                        sb.AppendLine(fileName);
                                    }
                                    // Output names follow the group index, so existing files with
                                    // the same names in outDir are overwritten.
                                    string op = Path.Combine(outDir, string.Format("{0}.txt", i));
                                    try
                                    {
                                        File.WriteAllText(op, sb.ToString());
                                        ctr++;
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine(ex.Message);
                                    }
                                }
                                Console.WriteLine("{0} Files written to {1}",ctr, outDir);
                            }
                        }
                        break;
                    default:
                        Console.WriteLine("Invalid command line argument {0}.", args[0].ToLower());
                        break;
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive match; the caller lowercases the extension before calling.
        /// </summary>
        private static bool isValidExt(string ext)
        {
            for(int i =0; i< validExtentions.Length; i++)
            {
                if(validExtentions[i]==ext)
                    return true;
            }
            return false;
        }
    }
}
