// 대역(stand-in): 기기의 권한 대화상자 플러그인. 허용된 권한을 기억하고, 요청은 테스트가
// Refused에 넣은 권한이 아니면 허용된다. 결과는 OnResultAction으로 온다.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CheckEventArgs
{
    public string permission;
}

public class ErrorEventArgs { }

public class ResultEventArgs
{
    public string[] denined;
}

public class AndroidPermission
{
    static readonly HashSet<string> grantedPermissions = new HashSet<string>();
    /// <summary>기기에서 사용자가 거절할 권한(테스트가 정한다).</summary>
    public static readonly HashSet<string> Refused = new HashSet<string>();

    public Action<CheckEventArgs> OnCheckExplainAction;
    public Action<CheckEventArgs> OnCheckNonExplainAction;
    public Action<CheckEventArgs> OnCheckAlreadyAction;
    public Action<ErrorEventArgs> OnCheckFailedAction;
    public Action<ResultEventArgs> OnResultAction;

    public void Init() { }

    public void CheckPermission(string permission, int requestCode)
    {
        CheckEventArgs args = new CheckEventArgs { permission = permission };
        if (grantedPermissions.Contains(permission)) OnCheckAlreadyAction?.Invoke(args);
        else OnCheckNonExplainAction?.Invoke(args);
    }

    public string[] DeninedPermissions(string[] permissions)
    {
        return permissions.Where(p => !grantedPermissions.Contains(p)).ToArray();
    }

    public void RequestPermission(string permission, int requestCode) { RequestPermissions(new[] { permission }, requestCode); }

    public void RequestPermissions(string[] permissions, int requestCode)
    {
        Debug.Log("Permission dialog: " + string.Join(", ", permissions));
        foreach (string p in permissions) if (!Refused.Contains(p)) grantedPermissions.Add(p);
        OnResultAction?.Invoke(new ResultEventArgs { denined = permissions.Where(Refused.Contains).ToArray() });
    }

    public void ShowDialog(string permission, int requestCode, string title, string message)
    {
        Debug.Log("Permission dialog: " + title + " - " + message);
        RequestPermission(permission, requestCode);
    }
}
