/// <summary>
/// Five void members: cbSend takes an int, and the other four take nothing.
/// </summary>
internal interface ILocalAI
{
    void cbSend(int i);
	void cbAI攻击();
	void cb切回合();
	void cb网络异常();
	void cb出道具();
}
