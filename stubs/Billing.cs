// Stand-in for the operator's billing service, which is not rebuilt: every order is unpaid.
// Only a test's own call may set paid.
public static class Billing
{
	public static bool paid;

	public static bool Order(int payPoint) => paid;
}
