namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The delegate used for encrypting and decrypting the saved game contents.
    /// </summary>
    /// <returns>The bytes resulting from the operation.</returns>
    /// <param name="encrypt">If set to <c>true</c> encrypt operation, otherwise decrypt.</param>
    /// <param name="data">Data.</param>
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);
}
