using System.Collections.Generic;

/// <summary>
/// The messages exchanged with the server, in the shape Newtonsoft.Json writes and reads by field
/// name. Each request fixes its own command name; Network sends the serialized request as the form
/// field "data".
/// </summary>
public class RequestBody
{
    public string command;
    public string session;
    public RequestParam param;

    public RequestBody(string command, string session, RequestParam param)
    {
        this.command = command;
        this.session = session;
        this.param = param;
    }
}

/// <summary>
/// One parameter set for every command; each command reads only the fields it needs.
/// </summary>
public class RequestParam
{
    public int version;
    public string username;
    public string password;
    public string mobile;
    public string verify_code;
    public int value;
    public int pet_id;
    public int figure;

    public RequestParam()
    {
    }

    public RequestParam(int version)
    {
        this.version = version;
    }

    public RequestParam(string username, string password)
    {
        this.username = username;
        this.password = password;
    }
}

public class RequestCheckUpdate : RequestBody
{
    public RequestCheckUpdate(string session, RequestParam param) : base("check_update", session, param)
    {
    }
}

public class RequestRegister : RequestBody
{
    public RequestRegister(string session, RequestParam param) : base("register", session, param)
    {
    }
}

public class RequestLogin : RequestBody
{
    public RequestLogin(string session, RequestParam param) : base("login", session, param)
    {
    }
}

/// <summary>
/// Sent before any session exists, so the session is empty.
/// </summary>
public class RequestGetVerifyCode : RequestBody
{
    public RequestGetVerifyCode(string mobile) : base("get_verify_code", string.Empty, new RequestParam())
    {
        param.mobile = mobile;
    }
}

/// <summary>
/// Sent before any session exists, so the session is empty.
/// </summary>
public class RequestLoginByMobile : RequestBody
{
    public RequestLoginByMobile(string mobile, string verifyCode) : base("login_by_mobile", string.Empty, new RequestParam())
    {
        param.mobile = mobile;
        param.verify_code = verifyCode;
    }
}

public class RequestGetMainData : RequestBody
{
    public RequestGetMainData(string session, RequestParam param) : base("get_main_data", session, param)
    {
    }
}

/// <summary>
/// param.value is added to the coins; a negative value spends them.
/// </summary>
public class RequestAddCoin : RequestBody
{
    public RequestAddCoin(string session, RequestParam param) : base("add_coin", session, param)
    {
    }
}

public class RequestSetMaxScore : RequestBody
{
    public RequestSetMaxScore(string session, RequestParam param) : base("set_max_score", session, param)
    {
    }
}

public class RequestSetPetFigure : RequestBody
{
    public RequestSetPetFigure(string session, RequestParam param) : base("set_pet_figure", session, param)
    {
    }
}

/// <summary>
/// Raises the level of param.pet_id by one.
/// </summary>
public class RequestUpgradePetLevel : RequestBody
{
    public RequestUpgradePetLevel(string session, RequestParam param) : base("upgrade_pet_level", session, param)
    {
    }
}

/// <summary>
/// Every reply: code 0 is success; on a refusal the code is nonzero and response is null.
/// </summary>
public class ResponseBody<T>
{
    public int code;
    public T response;
}

public class ResponseCheckUpdateParam
{
    public bool need_update;
}

/// <summary>
/// The reply to both logins, by user name and password or by mobile and code.
/// </summary>
public class ResponseLoginByUsernameAndPasswordParam
{
    public string session;
}

public class ResponseGetMainDataParam
{
    public int coin;
    public int max_score;
    public List<UserHeroData> heros;

    public class UserHeroData
    {
        public int id;
        public int level;
        public int figure;
    }
}
