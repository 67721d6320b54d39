/*
 * Checks the beta-code page that shows when the game starts without passing the gate: its prompt,
 * a refused code that brings the entry back, and that an empty code sends no register request.
 */
using Xunit;
using static World;

public class StartTests
{
	[Fact]
	public void StartShowsTheBetaPageWhichStopsAtTheCodeEntry()
	{
		Start(behindGate: false);
		Assert.Contains("/beta/check/", output.ToString());
		Assert.True(Shows("FLabel \"Enter Beta Code:\""));
		Assert.True(Shows("FButton dialogbutton.png"));
	}

	[Fact]
	public void ATypedCodeIsSentRefusedAndTheEntryComesBack()
	{
		Start(behindGate: false);
		// Typing AB, deleting one character and typing C leaves AC, which both the label check and
		// the register-line check expect.
		Run("type AB", "key backspace", "type C");
		Assert.True(Shows("FLabel \"AC\""));
		Tap("\"Send\"");
		Assert.Contains(output.ToString().Split('\n'), line => line.Contains("/beta/register/") && line.Contains("/AC/"));
		Assert.True(Shows("FLabel \"Invaild Code\""));
		Assert.True(Shows("FSprite beta_text.png"));
		Assert.True(Shows("FLabel \"Send\""));
	}

	[Fact]
	public void AnEmptyCodeIsNotSent()
	{
		Start(behindGate: false);
		Run("key return");
		Tap("\"Send\"");
		Assert.DoesNotContain("/beta/register/", output.ToString());
		Assert.True(Shows("FLabel \"Enter Beta Code:\""));
	}
}
