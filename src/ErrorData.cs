/*
 * Holds an error code and message; the constructor leaves both null.
 */
using UnityEngine;
using LitJson;

public class ErrorData {
    public string ErrorCode;
    public string ErrorMsg;
    public ErrorData()
    {

    }
}
