/*
 * Integration test for the SoccerVR LitJson mapper. It parses one fixed JSON object three ways: as
 * untyped JsonData, into a typed class, and through the generic mapper targeting JsonData. It also
 * parses bare values through JsonDataContainer. Each test throws a JsonException on a mismatch,
 * then catches any exception, logs it and marks the integration test failed. Start runs the four
 * tests in sequence, then calls IntegrationTest.Pass.
 */
using UnityEngine;
using SoccerVR;
using SoccerVR.LitJson;

public class LitJsonTest : MonoBehaviour
{
    /// <summary>
    /// Field names match the keys in ClassText so the typed mapper fills them by name.
    /// </summary>
    protected class ClassForJsonTest
    {
        public EnumTest EnumField;

        public float FloatField;

        public int IntField;

        public string StringField;
    }

    protected enum EnumTest
    {
        Enum1,

        Enum2,

        Enum3
    }

    /// <summary>
    /// Holds a string, integer 1, float 1.0 and the enum name "Enum2" as a JSON string.
    /// </summary>
    private const string ClassText = "{ \"StringField\":\"string\",\"IntField\":1, \"FloatField\":1.0, \"EnumField\":\"Enum2\"}";

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    private void Start()
    {
        Debug.Log(long.MinValue);
        Debug.Log(long.MaxValue);

        Debug.Log(ulong.MinValue);
        Debug.Log(ulong.MaxValue);

        TestObjJsonToDefault();
        TestObjJsonToSpecificClass();
        TestObjJsonToJsonData();
        TestValueJsonToJsonData();

        // Reached even after failures, because each test catches its own exceptions after calling
        // Fail.
        IntegrationTest.Pass();
    }

    public void TestObjJsonToDefault()
    {
        try
        {
            // Untyped parse; the values are read back through explicit casts on JsonData.
            JsonData Object = JsonMapper.ToObject(ClassText);

            if ("string" != (string)Object["StringField"])
            {
                throw new JsonException("JsonMapper.ToObject string explicit convert error." + Object.ToJson());
            }

            if ( (int)Object["IntField"] != 1)
            {
                throw new JsonException("JsonMapper.ToObject int explicit convert error." + Object.ToJson());
            }

            // Exact equality is used because 1.0 converts to exactly 1.0f.
            if ((float)Object["FloatField"] != 1.0f)
            {
                throw new JsonException("JsonMapper.ToObject float explicit convert error." + Object.ToJson());
            }

            // Without a target type, the enum stays a plain string and is compared with the enum's
            // name.
            if (EnumTest.Enum2.ToString() != (string)Object["EnumField"])
            {
                throw new JsonException("JsonMapper.ToObject enum explicit convert error." + Object.ToJson());
            }
        }
        catch (System.Exception exception)
        {
            Debug.LogException(exception);
            IntegrationTest.Fail();
        }
    }

    public void TestObjJsonToSpecificClass()
    {
        try
        {
            // Typed parse: the mapper must turn the string "Enum2" into EnumTest.Enum2.
            ClassForJsonTest jsonTest = JsonMapper.ToObject<ClassForJsonTest>(ClassText);

            if ("string" != jsonTest.StringField)
            {
                throw new JsonException(" JsonMapper.ToObject<ClassForJsonTest> explicit string convert error.");
            }

            if (jsonTest.IntField != 1)
            {
                throw new JsonException(" JsonMapper.ToObject<ClassForJsonTest> explicit int convert error.");
            }

            if (jsonTest.FloatField != 1.0f)
            {
                throw new JsonException(" JsonMapper.ToObject<ClassForJsonTest> explicit float convert error.");
            }

            if (jsonTest.EnumField != EnumTest.Enum2)
            {
                throw new JsonException(" JsonMapper.ToObject<ClassForJsonTest> enum convert error.");
            }
        }
        catch (System.Exception exception)
        {
            Debug.LogException(exception);
            IntegrationTest.Fail();
        }
    }

    public void TestObjJsonToJsonData()
    {
        try
        {
            JsonData Object = JsonMapper.ToObject<JsonData>(ClassText);

            // Uses the GetString and GetInt accessors instead of casts, exercising a second read
            // path.
            if ("string" != Object["StringField"].GetString())
            {
                throw new JsonException("JsonMapper.ToObject<JsonData> explicit string convert error." + Object.ToJson());
            }

            if (Object["IntField"].GetInt() != 1)
            {
                throw new JsonException("JsonMapper.ToObject<JsonData> explicit int convert error." + Object.ToJson());
            }

            if ((float)Object["FloatField"] != 1.0f)
            {
                throw new JsonException("JsonMapper.ToObject<JsonData> explicit float convert error." + Object.ToJson());
            }

            if (EnumTest.Enum2.ToString() != (string)Object["EnumField"])
            {
                throw new JsonException("JsonMapper.ToObject<JsonData> enum convert error." + Object.ToJson());
            }
        }
        catch (System.Exception exception)
        {
            Debug.LogException(exception);
            IntegrationTest.Fail();
        }
    }

    public void TestValueJsonToJsonData()
    {
        try
        {
            JsonData Object = null;
            Object = JsonDataContainer.ConvertToJsonData("\"string\"");
            // The expected value keeps its quotes: the test asserts GetString returns the input
            // text unchanged.
            if ("\"string\"" != Object.GetString())
            {
                throw new JsonException("JsonMapper.ToObject<JsonData> explicit string convert error." + Object.ToJson());
            }

            Object = JsonDataContainer.ConvertToJsonData("1");
            if (Object.GetInt()  != 1)
            {
                throw new JsonException("JsonMapper.ToObject<JsonData> explicit int convert error." + Object.ToJson());
            }

            Object = JsonDataContainer.ConvertToJsonData("1.0");
            // Parses the bare literal "1.0" and expects GetFloat to return exactly 1.0f.
            if (Object.GetFloat()  != 1.0f)
            {
                throw new JsonException("JsonMapper.ToObject<JsonData> explicit float convert error." + Object.ToJson());
            }

        }
        catch (System.Exception exception)
        {
            Debug.LogException(exception);
            IntegrationTest.Fail();
        }
    }

    public void TestSerialization()
    {
        return;
    }
}
