/*
 * Runs the PA3 compiler and the manager it writes as child dotnet processes and checks what they
 * produce. compile writes a script into a fresh temporary folder and runs PA3.dll there. run feeds
 * standard input, asserts a zero exit and returns what was printed. buildExample turns the example
 * script into out/Manager.dll for the two tests that replay console lines against it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace PA3.Tests
{
	public class CompilerTests
	{
		//the project's root, above tests/PA3.Tests/bin/Debug/net10.0
		private static string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.."));

		//runs dotnet with args in a folder, feeds it the input, checks it ends with 0 and returns what it printed
		private static string run(string folder, string input, params string[] args){
			ProcessStartInfo info = new ProcessStartInfo("dotnet", args){ WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true };
			using (Process process = Process.Start(info)){
				// Output is read while input is written, so a child that prints a lot before
				// reading cannot block on a full pipe and stall both sides.
				Task<string> output = process.StandardOutput.ReadToEndAsync();
				process.StandardInput.Write(input);
				// Closing stdin marks the end of input; without it, a child waiting for more lines
				// would hang until the timeout.
				process.StandardInput.Close();
				// After 60 seconds the child and its children are killed, and the assert below
				// rejects the run, showing the printed text as its message.
				if (!process.WaitForExit(60000))
					process.Kill(true);
				Assert.True(process.HasExited && process.ExitCode == 0, output.Result);
				return output.Result;
			}
		}

		//runs the built compiler in a new folder that holds the script, returns the folder
		private static string compile(string script){
			string folder = Directory.CreateTempSubdirectory("pa3").FullName;
			File.WriteAllText(Path.Combine(folder, "parser-input.cs"), script);
			// The compiler gets no arguments; it reads parser-input.cs from its working folder and
			// writes BuiltInCommunication.cs there.
			run(folder, "", Path.Combine(AppContext.BaseDirectory, "PA3.dll"));
			return folder;
		}

		//compiles the example and builds the written file with the Communication stand-in, and a host if given
		private static string buildExample(string host){
			string folder = compile(File.ReadAllText(Path.Combine(root, "example/parser-input.cs")));
			// The SDK project compiles every .cs file in its folder, and the script is not C#, so
			// leaving it would break the build.
			File.Delete(Path.Combine(folder, "parser-input.cs"));
			if (host != null)
				File.WriteAllText(Path.Combine(folder, "Host.cs"), host);
			// A host adds a second Main beside the written manager's, so StartupObject picks Host;
			// Communication.cs is included by absolute path since it lies outside the folder.
			File.WriteAllText(Path.Combine(folder, "Manager.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><OutputType>Exe</OutputType><TargetFramework>net10.0</TargetFramework>"
				+ (host == null ? "" : "<StartupObject>ConsoleExperienceManager.Host</StartupObject>")
				+ "</PropertyGroup><ItemGroup><Compile Include=\"" + Path.Combine(root, "stubs/Communication.cs") + "\" /></ItemGroup></Project>");
			run(folder, "", "build", "-o", "out");
			return folder;
		}

		[Fact]
		public void compilerWritesInitRulesAndVariables(){
			// A place[1] header expands to one branch per place tuple: CottageDoor, then
			// TavernDoor. A bare forall repeats its action per tuple, while forall place[0] =
			// Tavern keeps only one. The comments and the unknown line add nothing to the tail.
			string folder = compile("""
				// a comment
				/**
				 * a comment block
				 */
				/** a one-line comment block */
				place[Cottage, CottageDoor]
				place[Tavern, TavernDoor]
				$player[Bob, Cottage]
				this line is not understood
				init {
					CreatePlace(Cottage, Cottage)
				}
				when input Selected Start {
					HideMenu();
				}
				when input arrived Bob position place[1] {
					$player[1] = place[0];
					forall place[0]
					EnableIcon(Go, Exit, place[1], place[0], true);
				}
				when input Selected $player[0] & $player[1] = Tavern {
					$item[Ale,Bob];
					-$item[Ale,Bob];
					forall place[0] = Tavern
					HideIcon(place[1]);
				}
				""");
			string written = string.Join("\n", File.ReadAllLines(Path.Combine(folder, "BuiltInCommunication.cs")));
			Assert.EndsWith("""
				varList.Add(new Pair<string, string[]>("player", new string[]{"Bob","Cottage"}));
				Console.WriteLine("Camelot v0.1");
				Console.WriteLine("start CreatePlace(Cottage, Cottage)");
				while (!(line = Console.ReadLine()).StartsWith("error") && !gameOver){
				if(line==""){}
				else if (line == "input Selected Start"){
				Console.WriteLine("start HideMenu()");
				}
				else if (line == "input arrived Bob position CottageDoor"){
				foreach (Pair<string, string[]> var in varList){ if(var.First.Equals("player")){ var.Second[1] = "Cottage";}}
				Console.WriteLine("start EnableIcon(Go, Exit, CottageDoor, Cottage, true)");
				Console.WriteLine("start EnableIcon(Go, Exit, TavernDoor, Tavern, true)");
				}
				else if (line == "input arrived Bob position TavernDoor"){
				foreach (Pair<string, string[]> var in varList){ if(var.First.Equals("player")){ var.Second[1] = "Tavern";}}
				Console.WriteLine("start EnableIcon(Go, Exit, CottageDoor, Cottage, true)");
				Console.WriteLine("start EnableIcon(Go, Exit, TavernDoor, Tavern, true)");
				}
				else if (line == "input Selected Bob" && checkVar("player",1, "Tavern")){
				varList.Add(new Pair<string, string[]>("item", new string[]{"Ale","Bob"}));
				removeVar("item", new string[]{"Ale","Bob"});
				Console.WriteLine("start HideIcon(TavernDoor)");
				}
				}}}}
				""", written);
		}

		[Fact]
		public void writtenManagerAnswersCamelot(){
			string folder = buildExample(null);
			// The first Talk gets no answer while Bob is in the Cottage. The second Start gets
			// none either. At the Tavern, Talk drops Sword and adds Ale, so Shield then Ale are
			// shown. The error line ends the loop, leaving the last Start unanswered.
			string output = run(folder, """
				input Selected Start
				input Talk Bob
				input Go TavernDoor
				input Selected Start
				succeeded WalkTo(Bob, TavernDoor)
				started Enter(Bob, TavernDoor, true)
				succeeded ShowItem(Sword)

				nothing a rule knows
				input Talk Bob
				error lost connection
				input Selected Start

				""", "out/Manager.dll");
			Assert.Equal("""
				Camelot v0.1
				start CreatePlace(Cottage, Cottage)
				start CreatePlace(Tavern, Tavern)
				start CreateCharacter(Bob, B)
				start SetPosition(Bob, Cottage)
				start ShowMenu()
				start HideMenu()
				start SetCameraFocus(Bob)
				start EnableIcon(Go, Exit, TavernDoor, Tavern, true)
				start WalkTo(Bob, TavernDoor)
				start Enter(Bob, TavernDoor, true)
				start ShowItem(Sword)
				start ShowDialog()
				start ShowItem(Shield)
				start ShowItem(Ale)

				""", output);
		}

		[Fact]
		public void hostStartsManagerOnItsOwnThread(){
			// The host's Main only constructs BuiltInCommunication, yet the rule output still
			// appears.
			string folder = buildExample("namespace ConsoleExperienceManager{ class Host{ static void Main(){ new BuiltInCommunication(\"host\"); }}}");
			string output = run(folder, "input Selected Quit\nanything\ninput Selected Start\n", "out/Manager.dll");
			// GameOver prints no start line and ends the loop, so the lines after Quit print
			// nothing.
			Assert.EndsWith("start ShowMenu()\nstart DisableIcon(Go, TavernDoor)\nstart HideIcon(CottageDoor)\nstart HideIcon(TavernDoor)\n", output);
		}
	}
}
