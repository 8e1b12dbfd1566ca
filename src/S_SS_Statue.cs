/// <summary>
/// A state whose enter, execute and exit do nothing; it only stores its owner.
/// </summary>
public class S_SS_Statue : I_State
{
    public BaseChar _owner;
    public BaseChar owner 
  {  get{return _owner;}
     set { _owner = value; }
    }
    public S_SS_Statue(BaseChar go)
	{
        owner = go;

	}

	public void enter()
	{
       
	}

	public void execute()
	{
        
	}

	public void exit()
	{
        
	}

}
