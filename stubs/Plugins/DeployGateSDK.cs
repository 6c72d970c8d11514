// Stand-in of the beta-distribution service SDK: Install does nothing.
public class DeployGateSDK
{
	public static void Install()
	{
	}
}
