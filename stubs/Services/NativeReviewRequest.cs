// Stand-in for the native store-review prompt plug-in (NativeReviewRequest): requests are counted
// for a host or test to read; no prompt is shown.
public static class NativeReviewRequest
{
	/// <summary>Number of RequestReview calls.</summary>
	public static int Requests { get; private set; }

	public static void RequestReview()
	{
		Requests++;
	}

	internal static void ResetStandIn()
	{
		Requests = 0;
	}
}
