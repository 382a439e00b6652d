// Stand-in for the panel manager program that the diagram editor talks to over the local named
// pipe "diagrampipe". The real manager commands the alarm panel, a device, and is not rebuilt:
// this console program only answers the editor, one connection after another. "ID" is answered
// with the panel type given on the command line (NeoGSMIP, NeoGSMIP64, or NOCOMM for "no panel");
// any other message is kept as the script; "SAVE" prints the kept script and writes it to a file.
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace ManagerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: mono Manager.exe NeoGSMIP|NeoGSMIP64|NOCOMM [script file]");
                return 2;
            }
            string panel = args[0];
            string fileName = Path.GetFullPath(args.Length > 1 ? args[1] : "panel_script.txt");
            string script = "";
            byte[] buffer = new byte[8000];
            // The next instance waits before the current one closes, so that clients queued
            // behind the current one are not turned away.
            NamedPipeServerStream next = new NamedPipeServerStream("diagrampipe", PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
            Console.WriteLine("Serving \"diagrampipe\" as " + panel);
            while (true)
            {
                using (NamedPipeServerStream server = next)
                {
                    server.WaitForConnection();
                    next = new NamedPipeServerStream("diagrampipe", PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
                    string message = Encoding.ASCII.GetString(buffer, 0, server.Read(buffer, 0, buffer.Length));
                    string reply = "OK";
                    if (message == "ID")
                        reply = panel;
                    else if (message == "SAVE")
                    {
                        File.WriteAllText(fileName, script);
                        Console.WriteLine(script.Replace("\r", Environment.NewLine));
                        Console.WriteLine("Script saved to " + fileName);
                    }
                    else
                        script = message;
                    byte[] answer = Encoding.ASCII.GetBytes(reply);
                    server.Write(answer, 0, answer.Length);
                }
            }
        }
    }
}
