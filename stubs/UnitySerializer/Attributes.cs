// Stands in for the UnitySerializer plugin's attributes: [DoNotSerialize] (leave a member out of LevelSerializer's saves) and [SerializeAll] (save every field of a class).
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public sealed class DoNotSerialize : Attribute { }

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
public sealed class SerializeAll : Attribute { }
