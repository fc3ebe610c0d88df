// The start: builds the scene and reads commands, one a line, until `quit` or the end of input.
using System;

Scene scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null && scene.Do(line))
{
}
