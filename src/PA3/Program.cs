using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Linq;

namespace ScriptedExperienceManager
{
	//holds a name and its values, e.g. a tuple or variable
	class Pair<T1, T2>
	{
		public T1 First { get; private set; }
		public T2 Second { get; private set; }
		internal Pair(T1 first, T2 second){
			First = first;
			Second = second;
		}
	}

	static class Pair
	{
		public static Pair<T1, T2> New<T1, T2>(T1 first, T2 second){
			Pair<T1,T2> tuple = new Pair<T1,T2>(first, second);
			return tuple;
		}
	}

    class Program
    {

		//The current set of existing tuples
		private static List<Pair<string, string[]>> tuples = new List<Pair<string, string[]>>();


		//The full set of variables that have been created
		private static List<Pair<string, string[]>> variables = new List<Pair<string, string[]>>();

		//the initial actions to be added to game.txt
		private static List<string> initial = new List<string>();

		//the rules of the game
		private static Dictionary<string, List<string>> rules = new Dictionary<string, List<string>>();


		//rules with the conditions grounded using tuples
		private static Dictionary<string, List<string>> groundedRules = new Dictionary<string, List<string>>();


		//rules that involve variables
		private static Dictionary<string, List<string>> variableRules = new Dictionary<string, List<string>>();

		//the actions of the rule being grounded
		private static List<string> groundedActions;


		//delimiters split actions at the level of objects and parameters
		private static char[] actionDelimiters = new char[] { ' ', '(', ')', ',' };

        static void Main(string[] args)
        {
			StreamReader sr = File.OpenText("parser-input.cs");
			String[] fileLines = sr.ReadToEnd().Split('\n');


			//Gather rules, tuples, variables, and initial actions from file.
			parseLines(fileLines);


			//ground rule terms with relevant tuples
			groundTuples();

			//Program header information
			List<string> programLines = new List<string>();
			programLines.Add("using System;");
			programLines.Add("using System.Threading;");
			programLines.Add("using System.Collections.Generic;");
			programLines.Add("using System.Linq;");
			programLines.Add("namespace ConsoleExperienceManager{");


			//add supporting pair class
			programLines.Add("class Pair<T1, T2> {");
			programLines.Add("public T1 First { get; private set; }");
			programLines.Add("public T2 Second { get; private set; }");
			programLines.Add("internal Pair(T1 first, T2 second) {");
			programLines.Add("First = first;");
			programLines.Add("Second = second; }");
			programLines.Add("public override bool Equals(object obj){");
			programLines.Add("var item = obj as Pair<T1, T2>;");
			programLines.Add("if (item == null){ return false; }");
			programLines.Add("return (this.First.Equals(item.First) && this.Second.Equals(item.Second)); }");
			programLines.Add("public override int GetHashCode() { return this.GetHashCode(); }");
			programLines.Add("}");


			//static helper class to enable tuples
			programLines.Add("static class Pair {");
			programLines.Add("public static Pair<T1, T2> New<T1, T2>(T1 first, T2 second) {");
			programLines.Add("var tuple = new Pair<T1, T2>(first, second);");
			programLines.Add("return tuple; }}");


			//Communication
			programLines.Add("class BuiltInCommunication : Communication{");


			//list of var-value pairs
			programLines.Add("private static List<Pair<string, string[]>> varList = new List<Pair<string, string[]>>();");
			programLines.Add("private static Thread thread;");


			//constructors start the main loop on a new thread
			programLines.Add("public BuiltInCommunication(string arg) : this(){}");
			programLines.Add("public BuiltInCommunication() : base(null){");
			// Either constructor runs the generated Main on its own thread.
			programLines.Add("thread = new Thread(NotMain);");
			programLines.Add("thread.Start(); }");

			//method to check if variable has certain value
			//takes key(e.g. "player"), index of tuple value, actual value
			programLines.Add("private static bool checkVar(string key, int index, string value){");
			programLines.Add("foreach (Pair<string, string[]> var in varList){");
			// Returns true if any entry with this key matches. The index must be within that
			// entry's value count.
			programLines.Add("if (var.First.Equals(key) && var.Second[index].Equals(value)) return true; }");
			programLines.Add("return false; }");


			//method to remove var-value
			programLines.Add("private static void removeVar(string key, string[] values){");
			programLines.Add("bool listsEqual;");
			programLines.Add("for (int i = 0; i < varList.Count; i++){");
			programLines.Add("if (varList[i].First.Equals(key)){");
			programLines.Add("listsEqual = true;");
			programLines.Add("for (int j = 0; j < values.Length; j++){");
			programLines.Add("if (values[j] != varList[i].Second[j]) listsEqual = false;}");
			// An entry is removed only when its key matches and its first values.Length values
			// equal the given ones.
			programLines.Add("if (listsEqual) varList.RemoveAt(i); }}}");


			//methods of replacing variables in actions with the correct value
			//takes in a variable tuple as arg
			programLines.Add("private static void groundActionWithVariable(Pair<string, string[]> var, string action, string line){ ");
			programLines.Add("int varIndex; string groundedAction = action;");
			// Runtime counterpart of groundNextAction, applied to a variable's current values.
			programLines.Add("foreach (string t in action.Split(new char[]{' ', '(', ')', ',' })) {");
			programLines.Add("if (t.Contains(\"[\") && t.Substring(0, t.IndexOf('[')).Replace(\"$\", \"\").Equals(var.First)){");
			programLines.Add("varIndex = Convert.ToInt32(t.Substring(t.IndexOf('[') + 1, t.IndexOf(']') - t.IndexOf('[') - 1));");
			programLines.Add("groundedAction = groundedAction.Replace(t, var.Second[varIndex]);}}");

			// Same output and waiting rules as getStartLines, decided at runtime.
			programLines.Add("if (groundedAction.Contains(\"; wait\")){");
			programLines.Add("Console.WriteLine(\"start \" + groundedAction.Substring(0, groundedAction.IndexOf(';')));");
			programLines.Add("string arg = action.Split(' ').Last<string>();");
			programLines.Add("if (arg.Equals(\"started\")) while ((line = Console.ReadLine()) != \"started \" + groundedAction.Substring(0, groundedAction.IndexOf(';')).Replace(\"'\", \"\").Replace(\";\", \"\")) { }");

			programLines.Add("else if (arg.Equals(\"succeeded\")) while ((line = Console.ReadLine()) != \"succeeded \" + groundedAction.Substring(0, groundedAction.IndexOf(';')).Replace(\"'\", \"\").Replace(\";\", \"\")) { }");

			programLines.Add("else Thread.Sleep(Int32.Parse(arg) * 1000); }");
			programLines.Add("else Console.WriteLine(\"start \" + groundedAction.Replace(\"; \", \"\")); }");


			//start new thread if User wants to use Communication constructor
			programLines.Add("private static void NotMain(){");
			programLines.Add("Main(null); }");


			//Main method header
			programLines.Add("static void Main(string[] args){");


			//Dummy "game over" because I need a game over
			programLines.Add("bool gameOver = false;");

			//program variable declaration
			programLines.Add("string line;");

			foreach (Pair<string, string[]> tuple in variables){
				String varLine = "varList.Add(new Pair<string, string[]>(\"" + tuple.First + "\", new string[]{";
				foreach (String tupleValue in tuple.Second){
					varLine += "\"" + tupleValue + "\",";
				}
				// Split always yields at least one value, so there is always a trailing comma to
				// drop.
				programLines.Add(varLine.Substring(0, varLine.Length-1) + "}));");
			}

			//Program initial output
			programLines.Add("Console.WriteLine(\"Camelot v0.1\");");

			//Initialize simulation based on initial{} body 
			foreach (String gameStart in initial){
				programLines.Add(gameStart);
			}


			// Reading happens before the gameOver test, so after game over one more line is read
			// before the loop exits. The first branch is a plain if, which lets every rule be
			// emitted as else if.
			programLines.Add("while (!(line = Console.ReadLine()).StartsWith(\"error\") && !gameOver){");
			//if-else from easy case: no conditionals
			programLines.Add("if(line==\"\"){}");


			//Starting lines of "if" statement for each rule
			foreach (KeyValuePair<string, List<string>> rule in groundedRules)
			{
				// The first part is the console line to match exactly; every later part must be an
				// equality check turned into a checkVar call.
				String[] allConditions = rule.Key.Split('&');
				// getRuleLines and groundNextAction read this static field, so it must hold this
				// rule's actions before they are called.
				groundedActions = rule.Value;

				// A first part that still has '[' after groundTuples holds only $variable tokens,
				// because tuple tokens were already replaced.
				if (!allConditions[0].Contains("[")){
					programLines.AddRange(getRuleLines(allConditions[0], allConditions));
				}else{
					//handle rule with variable
					foreach (String token in allConditions[0].Split(' ')){
						if (token.StartsWith("$")){
							String[] parts = token.Split('[');
							int index = Convert.ToInt32(parts[1].Substring(0, parts[1].IndexOf(']')));
							foreach (Pair<string, string[]> newTuple in variables){
								if (newTuple.First.Equals(parts[0].Replace("$", ""))){
									String groundedCondition = allConditions[0].Replace(token, newTuple.Second[index]);
									//replace occurences of variable with tuple value
									groundedActions = replaceTerm(token, rule.Value, newTuple.Second);
									programLines.AddRange(getRuleLines(groundedCondition, allConditions));
								}
							}
						}
					}
				}
			}

			// Closes the while loop, Main, the class and the namespace.
			programLines.Add("}}}}");

			// The generated source is written to the working directory and replaces any earlier
			// file.
			File.WriteAllLines("BuiltInCommunication.cs", programLines);
		}


		/**
		 * Takes a rule and generates lines that become an "if" statement 
		 * contents that will listen for certain lines and react appropriately 
		 **/

		private static List<string> getRuleLines(String groundedCondition, String[] allConditions){
			List<string> lines = new List<string>();

			// One trailing space is removed so the comparison with the console line is exact.
			if (groundedCondition.EndsWith(" "))
				groundedCondition = groundedCondition.Substring(0, groundedCondition.Length - 1);
			
			String tupleVar;
			int tupleIndex;
			// For example, header "started walk(Arthur)&$hero[1]=knight" becomes: else if (line ==
			// "started walk(Arthur)" && checkVar("hero",1, "knight")){
			String ifLine = "else if (line == \"" + groundedCondition + "\"";
			for (int i = 1; i < allConditions.Length; i++){
				if (allConditions[i].Contains("=")){
					// Spaces are removed before splitting, so "$hero[1] = knight" and
					// "$hero[1]=knight" give the same check.
					String[] condition = allConditions[i].Replace(" ", "").Split('=');

					//index where var-tuple and index is found
					tupleVar = condition[0].Substring(0, condition[0].IndexOf('['));
					tupleVar = tupleVar.Replace("$", "");
					tupleIndex = Convert.ToInt32(condition[0].Substring(condition[0].IndexOf('[') + 1, 
						condition[0].IndexOf(']') - condition[0].IndexOf('[') - 1));

					//append the variable check to the if condition
					ifLine += " && checkVar(\"" + tupleVar + "\"," + tupleIndex + ", \"" + condition[1] + "\")";

				}else
					Debug.WriteLine("Oops! Can't handle conditions other than equality: " + allConditions[i]);
			}
			ifLine += "){";
			lines.Add(ifLine);

			string tempStart, groundedAction;
			String[] tempItems;
			String[] items;
			int tupleIndex2;

			

			//Parse individual actions
			for (int k = 0; k < groundedActions.Count(); k++){
				groundedAction = groundedActions.ElementAt(k);

				//update named tuple value
				if (groundedAction.StartsWith("$") && groundedAction.Contains("=")){
					tempItems = groundedAction.Replace(";", "").Split('=');
					tupleIndex2 = Convert.ToInt32(tempItems[0].Substring(tempItems[0].IndexOf('[')+1, 
						tempItems[0].IndexOf(']') - tempItems[0].IndexOf('[')-1));

					lines.Add("foreach (Pair<string, string[]> var in varList){ if(var.First.Equals(\"" + tempItems[0].Substring(1, tempItems[0].IndexOf('[')-1) 
							+ "\")){ var.Second[" + tupleIndex2 + "] = \"" + tempItems[1].Replace(" ", "").Replace(";", "") + "\";}}");

				//Create new named tuple from action
				}else if(groundedAction.StartsWith("$")){
					items = groundedAction.Replace(";", "").Split('[', ']');

					tempStart = "varList.Add(new Pair<string, string[]>(\"" + items[0].Replace("$", "") + "\", new string[]{";
					foreach (String item in items[1].Replace(";", "").Split(','))
						tempStart += "\"" + item + "\",";

					tempStart = tempStart.Substring(0, tempStart.Length - 1) + "}));";
					lines.Add(tempStart);

				//Removed named tuple from actions
				}else if (groundedAction.StartsWith("-")){
					items = groundedAction.Replace(";", "").Split('[', ']');

					tempStart = "removeVar(\"" + items[0].Replace("-", "").Replace("$", "") + "\", new string[]{";
					foreach (String item in items[1].Replace(";", "").Split(','))
						tempStart += "\"" + item + "\",";
					tempStart = tempStart.Substring(0, tempStart.Length - 1) + "});";
					lines.Add(tempStart);

				//Handle "forall" actions
				}else if (groundedAction.StartsWith("forall")){
					items = groundedAction.Replace("forall", "").Replace(" ", "").Split('=');


					tupleIndex = items[0].IndexOf('[');
					tupleIndex2 = items[0].IndexOf(']');
					int index = Convert.ToInt32(items[0].Substring(tupleIndex+1, tupleIndex2 - tupleIndex - 1));
					List<string> tupleValues = new List<string>();

					//variable with value check
					if (items.Length > 1 && items[1].Contains('[')){
						tupleIndex2 = Convert.ToInt32(items[1].Substring(items[1].IndexOf('[') + 1, 
							items[1].IndexOf(']') - items[1].IndexOf('[') - 1));

						//tuple-value var as check
						if (items[1].Contains('$')){
							foreach (Pair<string, string[]> item in tuples){
								if (item.First.Equals(items[0].Substring(0, tupleIndex))){
									lines.Add("if(checkVar(\"" + items[1].Substring(0, items[1].IndexOf('[')).Replace("$", "") + "\", " + tupleIndex2 + ", \"" + item.Second[index] + "\")){");
									lines.AddRange(groundNextAction(item, k));
									lines.Add("}");
								}
							}
						//tuple value as check
						}else{
							foreach (Pair<string, string[]> tuple in tuples){
								if (tuple.First.Equals(items[1].Substring(0, items[1].IndexOf('[')))){
									tupleValues.Add(tuple.Second[tupleIndex2]);
								}
							}
						}
					}else if (items.Length > 1){
						tupleValues.Add(items[1]);
					}
					//named tuple
					if (!items[0].Contains("$") && (items.Length == 1 || !items[1].Contains('$'))){
						foreach (Pair<string, string[]> tuple in tuples){
							if (tuple.First.Equals(items[0].Substring(0, items[0].IndexOf('[')))){
								if (tupleValues.Count > 0){
									foreach (String val in tupleValues)
										if (tuple.Second[index].Equals(val))
											lines.AddRange(groundNextAction(tuple, k));
								}else
									lines.AddRange(groundNextAction(tuple, k));
							}
						}
					//named variable
					}else if (items[0].Contains("$")){
						lines.Add("foreach (Pair<string, string[]> var in varList.Where(v => v.First.Equals(\"" + items[0].Substring(1, tupleIndex - 1) + "\"))){");
						if (tupleValues.Count > 0){
							foreach (String val in tupleValues){
								lines.Add("if(var.Second[" + index + "].Equals(\"" + val + "\")){");
								// The template action is embedded in a string literal in the
								// generated code, so it must not contain double quotes.
								lines.Add("groundActionWithVariable(var, \"" + groundedActions.ElementAt(k + 1) + "\", line);");
								lines.Add("}");
							}
						}else{
							lines.Add("groundActionWithVariable(var, \"" + groundedActions.ElementAt(k + 1) + "\", line);");
						}
						lines.Add("}");
					}
					//skip next action. This is used for parameterized action.
					k += 1;

				//Game-over condition
				}else if (groundedAction.Contains("GameOver()")){
					lines.Add("gameOver = true;");


				//Not a var, tuple loop, or variable. Normal grounded action constant
				}else if (!groundedAction.Contains('$')){
					lines.AddRange(getStartLines(groundedAction));

				}else{
					Debug.WriteLine("Error: Not sure what's up with this line: " + groundedAction);
				}
			}
			lines.Add("}");
			return lines;
		}

		//use for 'forall tuple' terms. replaces tuple values in the next action
		private static List<String> groundNextAction(Pair<string, string[]> pair, int i){

			String nextAction = groundedActions.ElementAt(i + 1);
			String tempString = nextAction;
			int index;

			// Only tokens whose name, without $, equals the tuple's name are replaced. For
			// example, "walk(tower[0])" with ("tower", {"North","high"}) gives "walk(North)".
			foreach (string subAction in nextAction.Split(actionDelimiters)){
				if (subAction.Contains('[') && subAction.Substring(0, subAction.IndexOf('[')).Replace("$", "").Equals(pair.First)){
					index = Convert.ToInt32(subAction.Substring(subAction.IndexOf('[') + 1,
						subAction.IndexOf(']') - subAction.IndexOf('[') - 1));
					tempString = tempString.Replace(subAction, pair.Second[index]);
				}
			}

			return getStartLines(tempString);
		}



		/**
		 * Takes single grounded action and generates lines
		 * for rule body. Used with Console.WriteLine statements
		 * as well as waiting on input.
		 **/
		private static List<String> getStartLines(String action){
			List<string> lines = new List<string>();
			// "walk(Arthur); wait succeeded" prints "start walk(Arthur)" and then blocks until the
			// console sends "succeeded walk(Arthur)", with single quotes removed. "; wait 3"
			// becomes Thread.Sleep(3000). Any other word makes int.Parse throw while this program
			// is running.
			if (action.Contains("; wait")){
				//add start line to game for action
				lines.Add("Console.WriteLine(\"start " + action.Substring(0, action.IndexOf(';')) + "\");");

				//action needs to wait. Check how action should wait and create appropriate code
				String waitArg = action.Split(' ').Last();

				//begins
				if (waitArg.Equals("started"))
					lines.Add("while ((line = Console.ReadLine()) != \"started " + action.Substring(0, action.IndexOf(';')).Replace("'", "").Replace(";", "") + "\"){}");
				//completes
				else if (waitArg.Equals("succeeded"))
					lines.Add("while ((line = Console.ReadLine()) != \"succeeded " + action.Substring(0, action.IndexOf(';')).Replace("'", "").Replace(";", "") + "\"){}");
				//delay
				else
					lines.Add("Thread.Sleep(" + int.Parse(waitArg) * 1000 + ");");
			}else
				lines.Add("Console.WriteLine(\"start " + action.Replace(";", "") + "\");");

			return lines;
		}

		/**
		 * Takes a term and a list of actions and returns a list of actions
		 * where occurrences of terms have been replaced with the passed values
		 * Not perfect - some "forall" rules have complex requirements that would 
		 * need additional safeguards to separate from keys with identical values.
		 **/

		private static List<String> replaceTerm(String term, List<String> actions, String[] values){
			// The term must contain '['. Its prefix is compared as is, so "$hero" from a variable
			// token and "hero" from a tuple token are different types.
			String termType = term.Substring(0, term.IndexOf('['));

			List<string> output = new List<string>();

			String tempLine;
			int openIndex = -1;
			int termStart = 0;
			int index;
			String tempString;
			for (int i = 0; i < actions.Count; i++){
				tempString = actions.ElementAt(i);
				tempLine = tempString;

				// The forall line and its template action are copied unchanged; their terms are
				// grounded later by groundNextAction when the rule body is generated.
				if (tempString.StartsWith("forall")){
					output.Add(tempLine);
					//add following action, which will be used to generate the grounded actions
					output.Add(actions.ElementAt(i + 1));
					//skip next action
					i += 1;
					continue;
				}else if (tempString.Contains("[")){

					foreach (String item in tempString.Split(actionDelimiters)){
						if (item.Contains("[")){
							openIndex = item.LastIndexOf('[');
							termStart = item.IndexOf('[') + 1;


							// One '[' means the term starts at the beginning of the token; two
							// means it sits inside another tuple's brackets.
							if (openIndex + 1 == termStart)
								termStart = 0;
						}

						//Replace occurrences of var[i] with actual value for n tuple
						//Note - does not currently work for
						//cases another tuple with (i) of other type is same value as spefified var[$name[i]]
						//This is ok for this homework assignment
						if (item.Contains("[") && item.Substring(termStart, openIndex - termStart).Equals(termType)){
							index = Convert.ToInt32(item.Substring(openIndex + 1, item.IndexOf(']') - openIndex - 1));

							// With a nested term such as tower[$hero[0]], termStart points just
							// past the outer '[' so only $hero[0] is replaced: with values
							// {"Arthur","knight"} it becomes tower[Arthur]. A plain walk($hero[0])
							// token has one '[' so termStart is 0 and the whole token is replaced.
							tempLine = tempLine.Replace(item.Substring(termStart, item.IndexOf(']') - termStart+1), values[index]);
						}
					}
				}
				output.Add(tempLine);
			}

			return output;
		}

		/**
		 * Takes single line and enerates a tuple object to keep track of tuple values.
		 * e.g.
		 * player[name, cash] will produce <"player", {"name", "cash"}>.
		 **/
		private static Pair<string, string[]> parseTuple(string s){
			String name = s.Substring(0, s.IndexOf('['));

			Regex r = new Regex("\\[.*\\]");
			Match m = r.Match(s);
			// The greedy match runs from the first '[' to the last ']'. Only one leading space is
			// removed from each value.
			String[] values = m.Value.Substring(1, m.Value.Length - 2).Split(',');


			for (int i = 0; i < values.Length; i++)
				if (values[i].StartsWith(" "))
					values[i] = values[i].Substring(1, values[i].Length-1);

			// "$" is removed so variables and tuples share the same name form.
			return new Pair<string, string[]>(name.Replace("$", ""), values);
		}

		/**
		 * Generates all possible groundings for grounded rules
		 * and sets these values in the groundedRules dictionary.
		 * The key(rule header) is also altered if the rule actions 
		 * are changed as a result of the replaceTerm method being called. 
		 * After all groundings have been found, any rules that don't
		 * have an associated grounding associated with them are added 
		 * to the dictionary.
		 * Uses delimiters to split words on a per-command level.
		 **/
		private static void groundTuples(){

			//ground each rule from tuples
			foreach (KeyValuePair<string, List<string>> rule in rules){
				List<string> groundedTerms;
				//no grounding needed
				if (!rule.Key.Contains('[')){
					groundedRules.Add(rule.Key, rule.Value);
				}else{
					//generate a grounding for each conditional
					groundedTerms = new List<string>();
					bool varFound = false;
					foreach (String item in rule.Key.Split(actionDelimiters)){
						//handle if rule tuple grounding is var
						if (item.Contains("[") && !item.StartsWith("$")){
							varFound = true;

							String[] parts = item.Split('[');
							int index, endIndex;
							// Each tuple type is grounded once per rule even if several tokens
							// name it.
							if (!groundedTerms.Contains(parts[0])){
								groundedTerms.Add(parts[0]);
								foreach (Pair<string, string[]> tuple in tuples){
									if (tuple.First.Equals(parts[0])){
										String tempRule = rule.Key;

										foreach (String s in rule.Key.Split(actionDelimiters)){

											index = s.IndexOf('[');

											// Every token naming this tuple type is replaced, not
											// only the one that triggered the grounding. For
											// example, "started walk(hero[0])" with hero[Arthur,
											// knight] becomes "started walk(Arthur)".
											if (s.Contains("[") && s.Substring(0, index).Equals(parts[0])){

												endIndex = s.IndexOf(']');
												index = Convert.ToInt32(s.Substring(index + 1, endIndex - index - 1));


												tempRule = tempRule.Replace(s, tuple.Second[index]);
											}
										}
										// Two groundings that produce the same header keep the
										// first and drop the later one.
										if (!groundedRules.ContainsKey(tempRule)){
											List<String> tempStrings = replaceTerm(item, rule.Value, tuple.Second);
											groundedRules.Add(tempRule, tempStrings);
										}else{
											Debug.WriteLine("Warning: Skipped a rule because another rule with this header has already been added: " + tempRule);
										}
									}
								}
							}
						}
					}


					//Rule did not include a tuple. Needed to handle this case
					if (!varFound){
						// A header whose bracketed tokens are all $variables is kept ungrounded
						// and expanded per variable in Main.
						groundedRules.Add(rule.Key, rule.Value);
						continue;
					}
				}

			}
		}


		/**
		 * Iterates over each line of parser input and takes the
		 * following actions:
		 * 1) /** Ignore lines beginning with **\
		 * 2) init{...} add lines to Camelot file at initial state
		 * 3) when{...} add rul to program rulebook
		 * 4) $var add var to variable list
		 * 5) (tuple) add tuple to tuple list
		 **/
		private static void parseLines(String[] fileLines){
			String s;
			for (int x = 0; x < fileLines.Length; x++){
				s = fileLines[x];

				//Ignore single-line comments and empty lines
				if (s.StartsWith("//") || s.Length == 0 || s.Equals("\r")){
					continue;
				}

				//Ignore multi-line comments
				if (s.StartsWith("/**")){
					// The opening line can also close the comment. A comment that is never closed
					// runs the index past the end and throws.
					while (!s.Contains("*/")){
						s = fileLines[++x];
					}
					continue;
				}


				//handle rul header
				if (s.StartsWith("init"))
				{
					// Lines up to the one containing "}" are taken, and that line itself is
					// dropped. "\tlook(player)\r" becomes Console.WriteLine("start look(player)");
					while (!((s = fileLines[++x]).Contains("}"))){
						String tempLine = s.Replace("\t", "").Replace("\r", "").Replace("\n", "");
						initial.Add("Console.WriteLine(\"start " + tempLine + "\");");
					}
					continue;
				}





				//Handle rules
				if (s.StartsWith("when")){
					String key = s.Replace("when ", "").Replace("\r", "").Replace("\n", "").Replace(" {", "").Replace("{", "");
					List<String> body = new List<String>();

					// The brace is tested before tabs are removed, so the closing "}" must be in
					// the first column.
					while (!(s = fileLines[++x]).StartsWith("}")){
						String tempLine = s.Replace("\t", "").Replace("\r", "");					
						body.Add(tempLine);
					}

					// A repeated when header throws, because Dictionary.Add rejects duplicate
					// keys.
					rules.Add(key, body);
					continue;
				}





				//Handle variable input
				if (s.StartsWith("$")){
					variables.Add(parseTuple(s));
					continue;
				}





				//Handle tuples
				if (s.Contains('[') && s.Contains(']')){
					tuples.Add(parseTuple(s));
					continue;
				}



				//Line has format not currently supported by parser
				Debug.WriteLine("Parsing error! Does not compute: " + s);
			}
		}
    }
}
