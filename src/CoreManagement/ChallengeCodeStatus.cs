// The status of a challenge code check (ChallengeServerData.status): CLOSED is a code the server refuses.
// 0, so that an answer without a status is refused too.
public static class ChallengeCodeStatus
{
	public const int CLOSED = 0;
}
