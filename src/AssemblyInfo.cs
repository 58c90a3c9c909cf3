using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Resources;

[assembly: AssemblyVersion("1.0.0")]
[assembly: NeutralResourcesLanguageAttribute("en")]
[assembly: CLSCompliantAttribute(true)]
[assembly: ComVisible(false)]
[assembly: AssemblyTitle("Enterprise Error Management Library")]
[assembly: AssemblyDescription("Simple to use error Handling and Notification Wrapper")]
[assembly: AssemblyCompany("Examplesoft (http://examplesoft.example)")]
[assembly: AssemblyConfiguration("(C) Examplesoft 2007")]
[assembly: AssemblyCopyright("(C) Examplesoft 2007")]
[assembly: AssemblyTrademark("(C) Examplesoft 2007")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyProduct("Gartatia.Examplesoft.EnterpriseErrorManagement")]
