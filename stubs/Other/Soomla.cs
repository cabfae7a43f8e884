// Stand-in for the Soomla store SDK's namespace, which the game imports but does not call: a namespace exists in
// an assembly only through a type in it, so it holds one empty type of its own.
namespace Soomla
{
	static class SoomlaUtils
	{
	}
}
