/*
 * Function type that takes a byte buffer and an encrypt flag and returns bytes.
 */
namespace GooglePlayGames.BasicApi
{
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);
}
