// Runs the game's scene on commands typed one a line: click, slider, hold, wait, show (see README.md).
using System;

// One scene keeps its state across every typed line until input ends.
var scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null) Console.Write(scene.Run(line));
