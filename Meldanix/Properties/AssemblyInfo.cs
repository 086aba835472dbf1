using System.Reflection;

[assembly: AssemblyCompany("Northwind Imaging")]
[assembly: AssemblyFileVersion("23.1.4.1000")]
[assembly: AssemblyInformationalVersion("23.1.4.1000+16e5c2b07ef1e71c91fad1ce9596134adfa9897e")]
