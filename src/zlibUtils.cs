/*
 * Inflates zlib data either into a byte array or straight into a file.
 */
using System;
using System.IO;
using ComponentAce.Compression.Libs.zlib;

public static class zlibUtils
{
    private const int Z_NO_FLUSH = 0;
    private const int Z_STREAM_END = 1;
    
    /**
     * 解压.
     * @param b1 The bytes.
     * @return 解压后的数据.
     */
    public static byte[] DeCompress(byte[] b1, int off,int len)
    {
        // An empty or negative length returns null instead of throwing.
        if (len <= 0)
            return null;

        // Rounds the input length up to a multiple of 256 to size each output chunk. Example: len
        // 300 becomes 555 masked to 512.
        var buflen = (int)((len + 255) & 0xFFFFFF00L);
        int maxLength = buflen;
        var baos = new byte[maxLength];
        ZStream z = new ZStream();
        
        z.inflateInit();
        try
        {
            z.next_in = b1;
            z.next_in_index = off;
            z.avail_in = len;
            int err;
            while(true)
            {
                z.next_out = baos;
                // Each pass resumes writing where the previous output ended and offers one more
                // chunk of space.
                z.next_out_index = (int)z.total_out;
                z.avail_out = buflen;
                err = z.inflate(Z_NO_FLUSH);
                // A return of 0 (the value of Z_NO_FLUSH) means more output may follow, so the
                // buffer grows by one chunk. Stream end trims the array to the bytes actually
                // produced.
                if (err == Z_NO_FLUSH || err == Z_STREAM_END)
                {
                    //最后一次可能有空白byte未合并
                    if (err == Z_STREAM_END)
                    {
                        Array.Resize(ref baos, (int)z.total_out);
                        return baos;
                    }
                    maxLength += buflen;
                    Array.Resize(ref baos, maxLength);
                    continue;
                }
                // Any other status leaves the loop, releases the stream in finally and throws with
                // zlib's message.
                break;
            }
        }
        finally
        {
            z.inflateEnd();
            z.free();
        }
        throw new ZStreamException("inflating: " + z.msg);
    }

    /// <summary>
    /// Creates or overwrites the file at path. Any exception is turned into a false return.
    /// </summary>
    public static bool DecompressThenSave(string path, byte[] b1, int off, int len)
    {
        try
        {
            FileStream fsStream = new FileStream(path, FileMode.Create);
            ZSectionDecomp zsd = new ZSectionDecomp(4096, fsStream);

            zsd.Write(b1, off, len);
            zsd.Finish();
            zsd.Close();

            return true;
        }
        catch
        {
            return false;
        }
    }
}
