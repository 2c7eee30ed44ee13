// Stand-in for strange ioc's [Inject] attribute (global namespace here; not strange ioc).
using System;

/// <summary>Marks a property or field that InjectionBinder.Inject fills from its bindings.</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class InjectAttribute : Attribute
{
}
