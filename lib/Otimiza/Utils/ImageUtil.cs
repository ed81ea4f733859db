using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Otimiza.Utils
{
    /// <summary>Leitura, conversão, redimensionamento, compactação e tarja de imagens.</summary>
    public static class ImageUtil
    {
        /// <summary>Lê a imagem do arquivo sem mantê-lo aberto.</summary>
        public static Bitmap FromFile(string path)
        {
            return new Bitmap(new MemoryStream(File.ReadAllBytes(path)));
        }

        /// <summary>Lê a imagem do stream (copiada: o stream pode ser fechado depois).</summary>
        public static Bitmap FromStream(Stream stream)
        {
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            ms.Position = 0;
            return new Bitmap(ms);
        }

        /// <summary>Bytes da imagem no seu formato de origem (JPEG, PNG, GIF, BMP, TIFF); PNG para imagens feitas em memória.</summary>
        public static byte[] GetArrayFrom(Image image)
        {
            ImageFormat formato = ImageFormat.Png;
            foreach (var f in new[] { ImageFormat.Jpeg, ImageFormat.Png, ImageFormat.Gif, ImageFormat.Bmp, ImageFormat.Tiff })
                if (image.RawFormat.Guid == f.Guid) formato = f;
            using (var ms = new MemoryStream())
            {
                image.Save(ms, formato);
                return ms.ToArray();
            }
        }

        public static Bitmap GetBitmapFrom(byte[] imagem)
        {
            return new Bitmap(new MemoryStream(imagem));
        }

        /// <summary>Cópia da imagem reduzida proporcionalmente para caber em larguraMaxima x alturaMaxima (nunca ampliada).</summary>
        public static Bitmap Resize(Image image, int larguraMaxima, int alturaMaxima)
        {
            double escala = Math.Min(1d, Math.Min((double)larguraMaxima / image.Width, (double)alturaMaxima / image.Height));
            return Desenhar(image, Math.Max(1, (int)(image.Width * escala)), Math.Max(1, (int)(image.Height * escala)));
        }

        /// <summary>
        /// Codifica em JPEG baixando a qualidade de qualidadeMaxima até qualidadeMinima até ficar com no máximo
        /// tamanhoMaximo bytes, sem passar abaixo de tamanhoMinimo; se ainda maior e reduzirDimensoes, diminui a imagem.
        /// </summary>
        public static Bitmap CompactarImagem(Bitmap image, int tamanhoMinimo, int tamanhoMaximo, bool reduzirDimensoes, int qualidadeMinima, int qualidadeMaxima)
        {
            Bitmap atual = new Bitmap(image);
            byte[] dados = Jpeg(atual, qualidadeMaxima);
            for (int q = qualidadeMaxima - 10; dados.Length > tamanhoMaximo && q >= qualidadeMinima; q -= 10)
            {
                byte[] menor = Jpeg(atual, q);
                if (menor.Length < tamanhoMinimo) break;
                dados = menor;
            }
            while (reduzirDimensoes && dados.Length > tamanhoMaximo && atual.Width > 16 && atual.Height > 16)
            {
                Bitmap reduzida = Desenhar(atual, atual.Width * 9 / 10, atual.Height * 9 / 10);
                atual.Dispose();
                atual = reduzida;
                dados = Jpeg(atual, qualidadeMinima);
            }
            atual.Dispose();
            return GetBitmapFrom(dados);
        }

        /// <summary>
        /// Nova imagem: a original (reduzida para caber em largura x (altura - alturaTarja)) sobre uma faixa preta de
        /// alturaTarja pixels com as linhas de texto em branco.
        /// </summary>
        public static Bitmap CriarTarjaImagem(Bitmap image, int largura, int altura, int alturaTarja, int tamanhoFonte, string[] linhas)
        {
            using (Bitmap foto = Resize(image, largura, altura - alturaTarja))
            {
                var tarjada = new Bitmap(foto.Width, foto.Height + alturaTarja);
                using (Graphics g = Graphics.FromImage(tarjada))
                using (var fonte = new Font(FontFamily.GenericSansSerif, tamanhoFonte, FontStyle.Bold, GraphicsUnit.Pixel))
                {
                    g.Clear(Color.Black);
                    g.DrawImage(foto, 0, 0, foto.Width, foto.Height);
                    float y = foto.Height + 2;
                    foreach (string linha in linhas)
                    {
                        g.DrawString(linha, fonte, Brushes.White, 4, y);
                        y += fonte.GetHeight(g);
                    }
                }
                return tarjada;
            }
        }

        private static Bitmap Desenhar(Image image, int largura, int altura)
        {
            var bitmap = new Bitmap(largura, altura);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, 0, 0, largura, altura);
            }
            return bitmap;
        }

        private static byte[] Jpeg(Image image, int qualidade)
        {
            ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
            var parametros = new EncoderParameters(1);
            parametros.Param[0] = new EncoderParameter(Encoder.Quality, qualidade);
            using (var ms = new MemoryStream())
            {
                image.Save(ms, codec, parametros);
                return ms.ToArray();
            }
        }
    }
}
