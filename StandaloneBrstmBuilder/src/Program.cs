/*
 * Converts a WAV file into a BRSTM file, either through open, save and converter dialogs when
 * started with no arguments, or from the command line with an input file, an output file and
 * optional loop points. Both paths end with a FileMap of encoded audio, which is null when nothing
 * was produced, and its bytes are then written to the output file. A wrong argument count or an
 * unparsable loop value shows the usage text instead.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Audio;
using BrawlLib.IO;
using BrawlLib.Wii.Audio;

namespace StandaloneBrstmBuilder {
	static class Program {
		public static string TITLE = "Standalone BRSTM Builder";
		public static string USAGE = "Usage: BrstmBuilder.exe input_file output_file [loop_start [loop_end]]\n" +
                "Loop start and end values are optional. By default, a song will loop from start to end. " +
                "Use a loop start of -1 to create a non-looping song.";

        /// <summary>
        /// Every argument error in Main returns this, so the process exits with code 1 after the
        /// message box is closed.
        /// </summary>
        private static int usage() {
            MessageBox.Show(USAGE, TITLE);
            return 1;
        }

		[STAThread]
		static unsafe int Main(string[] args)
		{
			StandaloneBRSTMBuilder.Form1 form1 = new StandaloneBRSTMBuilder.Form1();
			form1.Show();
			FileMap audioData = null;
			string outputFile = "out_failsafe.brstm";
			if (args.Length == 0) {
				OpenFileDialog openDialog = new OpenFileDialog();
				openDialog.Filter = ".wav files|*.wav";
				if (openDialog.ShowDialog() == DialogResult.OK) {
					SaveFileDialog saveDialog = new SaveFileDialog();
					saveDialog.Filter = ".brstm files|*.brstm";
					if (saveDialog.ShowDialog() == DialogResult.OK) {
						outputFile = saveDialog.FileName;
						BrstmConverterDialog converterDialog = new BrstmConverterDialog();
						converterDialog.AudioSource = openDialog.FileName;
						if (converterDialog.ShowDialog() == DialogResult.OK)
							audioData = converterDialog.AudioData;
					}
				}
			}
			else {
				// A single argument is either a help request, printed to the console with exit
				// code 0, or an error.
				if (args.Length == 1) {
					if (args[0] == "--help" || args[0] == "/?") {
						Console.WriteLine(USAGE);
						return 0;
					}
					return usage();
				}

				string song;
				int loopStart, loopEnd;
				if (args.Length == 2) {
					song = args[0];
					outputFile = args[1];
					// A loopEnd of -1 means the last sample: it is replaced by source.Samples once
					// the WAV is loaded, so two arguments loop the whole song from sample 0.
					loopStart = 0;
					loopEnd = -1;
				}
				else if (args.Length == 3) {
					song = args[0];
					outputFile = args[1];
					loopEnd = -1;
					// A bad format or a value too large for an int shows the usage.
					try {
						loopStart = Convert.ToInt32(args[2]);
					} catch (FormatException) {
						return usage();
					} catch (OverflowException) {
						return usage();
					}
				}
				else if (args.Length == 4) {
					song = args[0];
					outputFile = args[1];
					try {
						loopStart = Convert.ToInt32(args[2]);
						loopEnd = Convert.ToInt32(args[3]);
					} catch (FormatException) {
						return usage();
					} catch (OverflowException) {
						return usage();
					}
				}
				else
					return usage();

				Console.WriteLine("args.Length: " + args.Length);
				Console.WriteLine("loopStart: " + loopStart + "; loopEnd: " + loopEnd);

				using (IAudioStream source = WAV.FromFile(song)) {
					// For example, a 44100-sample WAV with arguments "in.wav out.brstm 1000" loops
					// from sample 1000 to sample 44100.
					if (loopEnd == -1)
						loopEnd = source.Samples;
					// A loop start of -1 turns looping off, and any loop end given is then not
					// used.
					if (loopStart == -1)
						source.IsLooping = false;
					else {
						source.IsLooping = true;
						source.LoopStartSample = loopStart;
						source.LoopEndSample = loopEnd;
					}
					using (ProgressWindow progress = new ProgressWindow(null, "Brstm Converter", "Encoding, please wait...", false))
						audioData = RSTMConverter.Encode(source, progress);
				}
			}

			// audioData is null when a dialog was cancelled or the converter was not confirmed; no
			// file is written then, and the exit code is still 0.
			if (audioData != null) {
				using (FileStream stream = new FileStream(outputFile, FileMode.Create))
				using (BinaryWriter w = new BinaryWriter(stream)) {
					// Copies the encoded data one byte at a time from its raw address;
					// FileMode.Create makes a new file or truncates an existing one.
					byte* ptr = (byte*)(void*)audioData.Address;
					for (int i = 0; i < audioData.Length; i++)
						w.Write(ptr[i]);
				}
			}
            return 0;
		}
	}
}
