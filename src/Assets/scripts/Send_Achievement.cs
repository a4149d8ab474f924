using RestSharp;

public class Send_Achievement
{
    public Achievementvar myvar;
    public int val;

    public Send_Achievement(Achievementvar key, int value)
    {
        myvar = key;
        val = value;
    }

    public JsonObject tojson()
    {
        JsonObject j = new JsonObject();
        j.Add("key", myvar.ToString());
        j.Add("value", val);
        return j;
    }
}
