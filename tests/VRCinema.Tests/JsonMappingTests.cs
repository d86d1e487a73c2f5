/*
 * Reads a TextureInfo from single-quoted JSON with LitJson, skipping the extra key, then writes it
 * back and expects the assigned data bytes to be left out of the output.
 */
using LitJson;
using Xunit;

public class JsonMappingTests
{
    [Fact]
    public void ProgramDataReadFromServerJsonAndWrittenBackWithoutIgnoredMember()
    {
        TextureInfo info = JsonMapper.ToObject<TextureInfo>("{'url':'http://img.mediahost.example/a.png','hashCode':42,'width':256,'height':128,'extra':'x'}");
        info.data = new byte[] { 1, 2, 3 };

        Assert.Equal("http://img.mediahost.example/a.png", info.url);
        Assert.Equal(256, info.width);
        Assert.Equal("{\"url\":\"http://img.mediahost.example/a.png\",\"hashCode\":42,\"width\":256,\"height\":128}", JsonMapper.ToJson(info, false));
    }
}
