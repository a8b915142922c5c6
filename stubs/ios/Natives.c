/* Stand-in for the iOS device: the natives AISIOS imports from "__Internal". The build compiles this
   into the output as lib__Internal.so. Each call prints one "[ios]" line. */
#include <stdio.h>
#include <unistd.h>

int saveToPhotoAlbum(const char *path)
{
    printf("[ios] saveToPhotoAlbum(%s)\n", path);
    fflush(stdout);
    return access(path, R_OK) == 0;
}

void sendEmail(const char *subject, const char *message, const char *path)
{
    printf("[ios] sendEmail(%s, %s, %s)\n", subject, message, path);
    fflush(stdout);
}

/* The device's screen height in points. */
float getScreenHeight(void)
{
    return 1136.0f;
}
