/*
 * Stand-in for the sound device behind Windows' winmm.dll, which Mono on Linux doesn't have.
 * FMain.PlaySound hands sndPlaySound a whole WAV file in memory (SND_MEMORY); this reads its
 * RIFF/WAVE header and says on stderr what it was asked to play instead of playing it.
 * Built to libwinmm.so beside ChessClock.exe, where Mono looks for "winmm.dll".
 */
#include <stdio.h>
#include <string.h>

static unsigned le32(const unsigned char *p)
{
	return p[0] | p[1] << 8 | p[2] << 16 | (unsigned)p[3] << 24;
}

/* Returns TRUE (1) for a WAVE buffer, FALSE (0) for anything else. */
int sndPlaySound(const void *wav, int flags)
{
	const unsigned char *b = wav;
	unsigned size, pos, len, channels = 0, rate = 0, bytes_per_sec = 0, data = 0;

	if (!b || memcmp(b, "RIFF", 4) || memcmp(b + 8, "WAVE", 4))
		return 0;
	size = le32(b + 4) + 8;
	/* Walks the chunks: fmt gives the format, data the length of the sound. */
	for (pos = 12; pos + 8 <= size; pos += 8 + len + (len & 1)) {
		len = le32(b + pos + 4);
		if (!memcmp(b + pos, "fmt ", 4) && len >= 16) {
			channels = b[pos + 10] | b[pos + 11] << 8;
			rate = le32(b + pos + 12);
			bytes_per_sec = le32(b + pos + 16);
		} else if (!memcmp(b + pos, "data", 4))
			data = len;
	}
	if (!bytes_per_sec)
		return 0;
	fprintf(stderr, "winmm stand-in: sndPlaySound %u channel(s), %u Hz, %.2f s, flags %d\n",
		channels, rate, (double)data / bytes_per_sec, flags);
	return 1;
}
