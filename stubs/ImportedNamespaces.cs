// Stand-in for three outside namespaces the game only imports (chibi.threading.tween, ClassExtensions, Json).
// A `using` needs the namespace to exist in the referenced assembly, and an empty namespace is not
// written into it, so each holds one internal placeholder class.

namespace chibi.threading.tween
{
	internal class ImportedNamespacePlaceholder
	{
	}
}

namespace ClassExtensions
{
	internal class ImportedNamespacePlaceholder
	{
	}
}

namespace Json
{
	internal class ImportedNamespacePlaceholder
	{
	}
}
