/*
 * Loads each of five scenes and runs each for ten seconds, with no exception and no "Error:" log
 * allowed, and checks how UniWebViewMessage splits a URL into scheme, path and query arguments.
 */
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void EachSceneLoadsAndRunsTenSecondsWithoutException()
		{
			foreach (var scene in new[] { "Title", "Tutorial", "Main", "Shop", "Zukan" })
				using (var game = new Game(scene))
				{
					game.Run("wait 10");
					Assert.Null(Engine.LastException);
					Assert.DoesNotContain(game.Log, l => l.StartsWith("Error:"));
				}
		}

		[Fact]
		public void WebViewMessageParsesSchemePathAndArguments()
		{
			// %20 decodes to a space, and a bare "c" with no "=" gets no entry.
			var message = new UniWebViewMessage("uniwebview://close/?a=1&b=x%20y&c");
			Assert.Equal("uniwebview", message.scheme);
			Assert.Equal("close", message.path);
			Assert.Equal("1", message.args["a"]);
			Assert.Equal("x y", message.args["b"]);
			Assert.False(message.args.ContainsKey("c"));
			// A value that holds its own "://" is kept whole.
			Assert.Equal("http://example.com/a", new UniWebViewMessage("uniwebview://open?url=http://example.com/a").args["url"]);

			var bad = new UniWebViewMessage("no scheme here");
			// A string with no "://" leaves the scheme null.
			Assert.Null(bad.scheme);
		}
	}
}
