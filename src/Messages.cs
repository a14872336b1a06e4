/// <summary>
/// One mission message.
/// </summary>
[System.Serializable]
public class Messages {
	public		string message;
}
