/*
 * Checks how BaseServer reads a raw reply string from the game server: its result code, the
 * success and maintenance checks, and the error title and text. Each test hands the static helpers
 * a reply and compares what comes back, with no server or frames involved.
 */
using Xunit;

public class BaseServerTests
{
	[Fact]
	public void SuccessReplyReadsAsSuccess()
	{
		// Extra fields, including a nested object and an array holding a number, a boolean and
		// null, must not stop the result from being read. A success reply gives an empty error
		// text, not null.
		string res = "{\"result\":\"SUCCESS\",\"user\":{\"id\":12,\"name\":\"a\"},\"items\":[1,2.5,true,null]}";

		Assert.Equal(BaseServer.SUCCESS, BaseServer.GetResult(res));
		Assert.True(BaseServer.IsSuccess(res));
		Assert.False(BaseServer.IsMaintenance(res));
		Assert.Equal(string.Empty, BaseServer.GetErrorText(res));
	}

	[Fact]
	public void MaintenanceReplyReadsAsMaintenanceNotSuccess()
	{
		string res = "{\"result\":\"IN_MAINTAINCE\"}";

		Assert.Equal(BaseServer.MAINTAINCE, BaseServer.GetResult(res));
		Assert.True(BaseServer.IsMaintenance(res));
		Assert.False(BaseServer.IsSuccess(res));
	}

	[Fact]
	public void ErrorReplyGivesItsUnescapedTextWithLineBreaks()
	{
		// The server sends the text URL-escaped, with literal "\n" for line breaks.
		string res = "{\"result\":\"DATA_ERROR\",\"error_title\":\"%E3%82%A8%E3%83%A9%E3%83%BC\","
			+ "\"error_message\":\"%E9%80%9A%E4%BF%A1%E3%81%AB%E5%A4%B1%E6%95%97%20(code%3D3)\\\\n%E5%86%8D%E8%A9%A6%E8%A1%8C\"}";

		Assert.Equal(BaseServer.DATA_ERROR, BaseServer.GetResult(res));
		Assert.False(BaseServer.IsSuccess(res));
		Assert.False(BaseServer.IsMaintenance(res));
		Assert.Equal("エラー", BaseServer.GetErrorTitle(res));
		Assert.Equal("通信に失敗 (code=3)\n再試行", BaseServer.GetErrorText(res));
	}

	/// <summary>
	/// Empty input, JSON cut off mid-string, and a well-formed object with no result field must all
	/// come back as FAILED. That makes IsSuccess and IsMaintenance false for each of them.
	/// </summary>
	[Theory]
	[InlineData("")]
	[InlineData("{\"result\":\"SUCC")]
	[InlineData("{\"error_message\":\"x\",\"user\":1}")]
	public void EmptyBrokenOrResultlessReplyIsAFailure(string res)
	{
		Assert.Equal(BaseServer.FAILED, BaseServer.GetResult(res));
		Assert.False(BaseServer.IsSuccess(res));
		Assert.False(BaseServer.IsMaintenance(res));
	}

	[Fact]
	public void BrokenReplyHasNoErrorText()
	{
		// A reply that is not JSON at all yields an empty error text rather than null.
		Assert.Equal(string.Empty, BaseServer.GetErrorText(""));
		Assert.Equal(string.Empty, BaseServer.GetErrorText("<html>502 Bad Gateway</html>"));
	}
}
