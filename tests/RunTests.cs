/*
 * Runs the built program as a dotnet process in a given folder, feeds it scripted input and
 * returns all it printed; the test runs it twice in one temporary folder.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

// The example run as a program, twice in one folder, as a player would start it again.
public class RunTests {

    static string Run(string folder, string input) {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\"") {
            RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = folder
        };
        using (Process p = Process.Start(start)) {
            p.StandardInput.Write(input);
            // Closing standard input signals the end of input to the program.
            p.StandardInput.Close();
            // Output is read fully before waiting, so a full pipe cannot stall the exit.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }

    [Fact]
    public void SplashStartsAdsAndSessionAndAppliesTheSoundKeptFromTheLastRun() {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Assert.Equal("level: Splash\nad: loaded SolidSquareInterstitial\nlevel: Tutorial\nclip: n61 volume 0.32\nlevel: Settings\n"
                     + "clip: n61 volume 0\nlevel: Tutorial\nclip: n61 volume 0\n",
                     Run(folder, "click 10 10\nclick Gear\nclick Speaker\nclick Back\n"));
        // Muting in the first run leaves the volume at 0 in the second.
        Assert.EndsWith("level: Tutorial\nclip: n61 volume 0\n", Run(folder, "click 10 10\n"));
    }
}
