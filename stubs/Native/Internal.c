/* Stand-in for the game's native plug-in functions reached through DllImport("__Internal")
 * (REFERENCE.md A.13): the iOS image-orientation lookup, the iOS save of the recorded video to the
 * photo album, and the Android YouTube binding's sign-in and upload. Built by stubs/Stubs.csproj
 * with the machine's cc into lib__Internal.so beside the program, where .NET looks for it.
 * Each logs what it would do; the album save copies the video into the gallery folder under
 * PERSISTENT_DATA_PATH (as Application.persistentDataPath and the Etcetera stand-in's gallery),
 * and the orientation is the one a JPEG's EXIF data gives (0, up, for anything else). The
 * YouTube answers (ParseLogin, YTUploadProgress, YTUploadComplete) come by SendMessage from the host. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

static void say(const char *what, const char *a, const char *b)
{
	printf("[__Internal] %s \"%s\"%s%s%s\n", what, a ? a : "", b ? " \"" : "", b ? b : "", b ? "\"" : "");
	fflush(stdout);
}

static unsigned rd(const unsigned char *p, int n, int little)
{
	unsigned v = 0;
	for (int i = 0; i < n; i++) v |= (unsigned)p[little ? i : n - 1 - i] << (8 * i);
	return v;
}

/* UIImageOrientation from the EXIF orientation tag (1..8) of a JPEG; 0 (up) without one. */
int _getImageOrientation(const char *filePath)
{
	static const int fromExif[9] = { 0, 0, 4, 1, 5, 6, 3, 7, 2 };
	int result = 0;
	/* The caller may pass the file:// address it loaded the image from. */
	FILE *f = fopen(strncmp(filePath, "file://", 7) == 0 ? filePath + 7 : filePath, "rb");
	unsigned char buf[65536];
	size_t n = f ? fread(buf, 1, sizeof buf, f) : 0;
	if (f) fclose(f);
	for (size_t i = 2; n > 4 && buf[0] == 0xFF && buf[1] == 0xD8 && i + 4 < n && buf[i] == 0xFF;)
	{
		size_t len = rd(buf + i + 2, 2, 0);
		const unsigned char *t = buf + i + 10;
		if (buf[i + 1] == 0xE1 && i + 18 < n && memcmp(buf + i + 4, "Exif\0\0", 6) == 0)
		{
			int le = t[0] == 'I';
			size_t ifd = rd(t + 4, 4, le), count = ifd + 2 <= n - (i + 10) ? rd(t + ifd, 2, le) : 0;
			for (size_t e = 0; e < count && t + ifd + 2 + 12 * e + 12 <= buf + n; e++)
			{
				const unsigned char *entry = t + ifd + 2 + 12 * e;
				unsigned v = rd(entry + 8, 2, le);
				if (rd(entry, 2, le) == 0x0112 && v <= 8) result = fromExif[v];
			}
			break;
		}
		i += 2 + len;
	}
	char r[4];
	snprintf(r, sizeof r, "%d", result);
	say("image orientation of", filePath, r);
	return result;
}

/* Makes the folder and the ones above it, as Directory.CreateDirectory does. */
static void makeFolders(char *path)
{
	for (char *p = path + 1; *p; p++)
	{
		if (*p != '/') continue;
		*p = 0;
		mkdir(path, 0777);
		*p = '/';
	}
	mkdir(path, 0777);
}

void _saveVideoToPhotoAlbum(const char *filePath)
{
	const char *data = getenv("PERSISTENT_DATA_PATH"), *home = getenv("HOME");
	char dir[4096], target[4200];
	if (data && *data) snprintf(dir, sizeof dir, "%s/gallery", data);
	else snprintf(dir, sizeof dir, "%s/.local/share/game/gallery", home ? home : "");
	FILE *in = fopen(filePath, "rb");
	if (!in)
	{
		say("no video to save to the photo album at", filePath, NULL);
		return;
	}
	makeFolders(dir);
	const char *base = strrchr(filePath, '/') ? strrchr(filePath, '/') + 1 : filePath;
	const char *dot = strrchr(base, '.');
	int stem = dot ? (int)(dot - base) : (int)strlen(base);
	snprintf(target, sizeof target, "%s/%s", dir, base);
	for (int k = 2; access(target, F_OK) == 0; k++) snprintf(target, sizeof target, "%s/%.*s %d%s", dir, stem, base, k, dot ? dot : "");
	FILE *out = fopen(target, "wb");
	char chunk[65536];
	size_t got;
	while (out && (got = fread(chunk, 1, sizeof chunk, in)) > 0) fwrite(chunk, 1, got, out);
	fclose(in);
	if (out) fclose(out);
	say(out ? "saved the video to the photo album:" : "could not write", out ? filePath : target, out ? target : NULL);
}

void YouTubeLogin(const char *str_url)
{
	say("YouTube sign-in with client id", str_url, NULL);
}

void Upload(const char *title, const char *desc)
{
	say("YouTube upload of the recorded video, title", title, desc);
}
