// The README's example: signs a user in on Linux, as the desktop app's login window does, so that
// the printer service can be tried. Usage: mono Login.exe USER PASSWORD
using System;
using System.Reflection;
using Lorvedex.Commom.Classes;

[assembly: AssemblyVersion("1.0.0.0")]

class Login
{
    static void Main(string[] args)
    {
        try
        {
            new Usuario().Login(args[0], args[1], false);
            var usuario = new Usuario().GetUser();
            Console.WriteLine("{0} ({1})", usuario.NOM_USUARIO, usuario.NOM_EMPRESA);
        }
        catch (UnauthorizedAccessException ex)
        {
            Console.WriteLine(ex.Message);
        }
    }
}
