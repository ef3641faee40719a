/*
 * Turns FlowwerCliOptionsBase objects into a log structure whose properties are sorted by name,
 * with Examples dropped and ApiToken or Password masked.
 */
using SolriNix.Flowwer.ConsoleApp.Options;
using Serilog.Core;
using Serilog.Events;
using System.Linq;
using System.Reflection;

namespace SolriNix.Flowwer;

public class RemoveCredentialsPolicy : IDestructuringPolicy
{
	public bool TryDestructure(object value, ILogEventPropertyValueFactory propertyValueFactory, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out LogEventPropertyValue? result)
	{
		if (value is FlowwerCliOptionsBase)
		{
			var propertiesArray = value.GetType().GetTypeInfo().GetProperties().OrderBy(p => p.Name);
			var structureList = new List<LogEventProperty>();

			foreach (var property in propertiesArray)
			{
				var valueProperty = property.GetValue(value);

				switch (property.Name)
				{
					case "Examples":
						break;
					case "ApiToken":
					case "Password":
						// A null secret is left out entirely, so the log shows whether a secret
						// was given but never its value.
						if (valueProperty != null)
						{
							structureList.Add(new LogEventProperty(property.Name, propertyValueFactory.CreatePropertyValue("***", false)));
						}
						break;
					default:
						if (valueProperty != null)
						{
							// Passing false keeps nested objects from being destructured further.
							structureList.Add(new LogEventProperty(property.Name, propertyValueFactory.CreatePropertyValue(valueProperty, false)));
						}
						break;
				}
			}

			result = new StructureValue(structureList);

			return true;
		}
		else
		{
			result = null;
			// Other types are left to Serilog's remaining policies.
			return false;
		}
	}
}
