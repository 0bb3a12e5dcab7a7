// Stand-in for installutil (the host's part only): Mono's installutil hands an installer no
// Context parameters and lower-cases values. This one loads the assembly, creates each public
// [RunInstaller(true)] Installer, fills its Context with the /Key=Value arguments (case kept)
// and assemblypath, then calls Install with a fresh state and Commit; on an exception it calls
// Rollback and exits with 1.
// Use: mono InstallUtil.exe <assembly> [/Key=Value ...]
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;

namespace InstallUtil
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string caminho = Path.GetFullPath(args[0]);
            Assembly assembly = Assembly.LoadFrom(caminho);
            foreach (Type tipo in assembly.GetExportedTypes().Where(t => typeof(Installer).IsAssignableFrom(t) && !t.IsAbstract))
            {
                RunInstallerAttribute atributo = (RunInstallerAttribute)Attribute.GetCustomAttribute(tipo, typeof(RunInstallerAttribute));
                if (atributo == null || !atributo.RunInstaller) continue;

                Installer instalador = (Installer)Activator.CreateInstance(tipo);
                instalador.Context = new InstallContext();
                foreach (string arg in args.Skip(1).Where(a => a.StartsWith("/") && a.Contains("=")))
                {
                    int igual = arg.IndexOf('=');
                    instalador.Context.Parameters[arg.Substring(1, igual - 1)] = arg.Substring(igual + 1);
                }
                instalador.Context.Parameters["assemblypath"] = caminho;

                IDictionary estado = new Hashtable();
                try
                {
                    instalador.Install(estado);
                    instalador.Commit(estado);
                    Console.WriteLine("Instalado: " + tipo.FullName);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    instalador.Rollback(estado);
                    return 1;
                }
            }
            return 0;
        }
    }
}
