// Starts the game: builds the scene, then reads one command a line from standard input until it ends.
using System;

Console.WriteLine("commands: click NAME[#N] | set NAME VALUE | tap NAME | drag SLOT NAME | key KEY | hold KEY SECONDS | wait SECONDS | show");
var host = new Host(Console.WriteLine);
host.Frame();
string line;
while ((line = Console.ReadLine()) != null)
{
    host.Run(line);
}
